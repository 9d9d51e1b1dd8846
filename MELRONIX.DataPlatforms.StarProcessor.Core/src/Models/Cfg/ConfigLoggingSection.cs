/*
 * Extends the logging section with application names, names combined with their ids, and
 * processing time in ticks.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

/// <summary>
/// LOGG
/// </summary>
public class ConfigLoggingSection : ElcbLoggingSection
{
    public string[]? ApplicationIdWithNames { get; set; }

    public string[]? ApplicationNames { get; set; }

    public long TimeToProcessInTicks { get; set; }
}
