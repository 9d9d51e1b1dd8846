namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

/// <summary>
///     Defines DORDAVIA's values for the different special function packet types
/// </summary>
public enum SpecialFunctionPacketType
{
    /// <summary>
    /// A two-bit subtype field.
    /// </summary>
    Stats = 0b00,
    StandardFunction = 0b01,
    WideBandFunction = 0b10
}
