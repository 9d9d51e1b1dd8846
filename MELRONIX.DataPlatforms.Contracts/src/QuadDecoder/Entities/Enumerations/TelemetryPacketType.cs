/*
 * Telemetry packet types as 4-bit codes; all sixteen values from 0b0000 to 0b1111 are named, and
 * the last three are named as unused.
 */
namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

/// <summary>
///     Defines DORDAVIA's values for the different telemetry packet types
/// </summary>
public enum TelemetryPacketType
{
    TwelveWordWideBand = 0b0000,
    TwelveWordSynchro = 0b0001,
    FourWordWideBand = 0b0010,
    SixtyWordWideBand = 0b0011,
    /// <summary>
    /// Each NotFull type is its wide band type with bit 0b0100 set, so 0b0000 becomes 0b0100.
    /// </summary>
    TwelveWordWideBandNotFull = 0b0100,
    Row = 0b0101,
    FourWordWideBandNotFull = 0b0110,
    SixtyWordWideBandNotFull = 0b0111,
    /// <summary>
    /// Each compressed type is its wide band type with bit 0b1000 added, so 0b0011 becomes 0b1011.
    /// </summary>
    TwelveWordCompressedWideBand = 0b1000,
    SixtyWordSynchro = 0b1001,
    Can10 = 0b1010,
    SixtyWordCompressedWideBand = 0b1011,
    Can12 = 0b1100,
    Unused13 = 0b1101,
    Unused14 = 0b1110,
    Unused15 = 0b1111
}
