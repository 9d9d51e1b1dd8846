/*
 * Adds processing time in ticks, excluded from XML, to the discovery input section.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

/// <summary>
/// INDP
/// </summary>
public class ConfigDiscoveryInputSection : ElcbDiscoveryInputSection
{
    [XmlIgnore]
    public long TimeToProcessInTicks { get; set; }
}
