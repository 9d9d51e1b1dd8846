/*
 * Adds an XML-ignored processing time in ticks to the discovery output section model.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

/// <summary>
/// IND2
/// </summary>
public class ConfigDiscoveryOutputSection : ElcbDiscoveryOutputSection
{
    [XmlIgnore]
    public long TimeToProcessInTicks { get; set; }
}
