/*
 * A mutable record whose two arrays each start with 16 default slots, so their length stays fixed
 * unless they are reassigned.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ParameterInfo
{
    public long Address;
    public ushort AppId;
    public BlockTypeInfo[] BlockTypes = new BlockTypeInfo[16];
    public ChannelRate[] ChannelRates = new ChannelRate[16];
    public ushort Location;
    public ushort ParamIdHigh;
    public ushort TypeLocation;
}
