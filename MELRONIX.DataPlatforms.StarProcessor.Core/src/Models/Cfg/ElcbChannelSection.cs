/*
 * Channel section fields: a header, a list of channels, and 16-bit channel and event limits.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ElcbChannelSection
{
    public List<Channel> Channels;

    public ElcbSectionHeader Header;

    public ushort MaxChannels;

    public ushort MaxEvents;
}
