/*
 * Pairs a frequency type with 16-bit rate and frequency values, which the debugger shows together.
 */
using System.Diagnostics;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

[DebuggerDisplay("{FrequencyType} {Rate} {Frequency}")]
public class ChannelRate
{
    public ushort Frequency;

    public FrequencyType FrequencyType;

    public ushort Rate;
}
