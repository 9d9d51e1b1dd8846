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
    SixtyFourWordPacket = 0b1
}
