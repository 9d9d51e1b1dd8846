/*
 * Pair of an app id and a checksum string, serialised by MessagePack under keys 0 and 1.
 */
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
public class RdaChecksum(uint appId, string checksum)
{
    [Key(0)]
    public uint AppId { get; set; } = appId;

    [Key(1)]
    public string Checksum { get; set; } = checksum;
}
