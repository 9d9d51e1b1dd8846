/*
 * Extends the channel section with channel names combined with types, per-channel type values, and
 * processing time in ticks.
 */
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ConfigChannelSection : ElcbChannelSection
{
    public string[]? ChannelNameWithType { get; set; }

    public ChannelType[]? ChannelTypes { get; set; }

    public long TimeToProcessInTicks { get; set; }
}
