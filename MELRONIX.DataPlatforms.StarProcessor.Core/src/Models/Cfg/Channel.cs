/*
 * Describes one logging channel: a name, a flag word, start and stop delays each held as two
 * 16-bit halves, and separate arrays of start and stop event terms.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class Channel
{
    public ushort ChannelFlags;

    public string Name;

    public ushort StartDelayHigh; //These 2 items define a 32 bit timestamp

    public ushort StartDelayLow;

    public int[] StartEventConst;
    public int[] StartEventCount;
    public int[] StartEventMask;
    public int[] StartEventOp;
    public int[] StartEventTrig;
    public ushort StopDelayHigh; //These 2 items define a 32 bit timestamp

    public ushort StopDelayLow;

    public int[] StopEventConst;
    public int[] StopEventCount;
    public int[] StopEventMask;
    public int[] StopEventOp;
    public int[] StopEventTrig;
}
