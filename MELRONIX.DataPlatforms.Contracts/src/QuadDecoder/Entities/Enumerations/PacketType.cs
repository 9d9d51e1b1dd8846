namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

/// <summary>
///     Defines DORDAVIA's values for the different packet types
/// </summary>
public enum PacketType
{
    /// <summary>
    /// Values 0b00 to 0b11 fit two bits; the values from 0b100 upward need a third bit.
    /// </summary>
    Telemetry = 0b00,
    SpecialFunction = 0b01,
    Stats = 0b10,
    EndOfSession = 0b11,
    StartOfSession = 0b100,
    CoverageCursor = 0b101,
    OffloadStart = 0b110,
    /// <summary>
    /// Placeholder types of the blocks of a quad the decoder (005) could not read; never on the wire.
    /// </summary>
    Empty = 0b111,
    Monitoring = 0b1000
}
