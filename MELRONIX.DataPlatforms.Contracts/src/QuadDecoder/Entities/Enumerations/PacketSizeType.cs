namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

/// <summary>
///     Defines DORDAVIA's values for the different telemetry packet sizes
/// </summary>
public enum PacketSizeType
{
    /// <summary>
    /// A one-bit field in the packet.
    /// </summary>
    SixteenWordPacket = 0b0,
    SixtyFourWordPacket = 0b1,
    /// <summary>
    /// Not a value of the bit: a block with no packet behind it (005 answers it with an empty info).
    /// </summary>
    Empty = 0b10
}
