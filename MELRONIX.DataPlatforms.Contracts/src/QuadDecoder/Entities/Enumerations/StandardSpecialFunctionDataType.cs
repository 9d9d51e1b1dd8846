namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

/// <summary>
///     Defines DORDAVIA's values for standard SF parameter ids
/// </summary>
public enum StandardSpecialFunctionDataType
{
    /// <summary>
    /// Id 0 is not defined.
    /// </summary>
    Event = 0b0001,
    Tune = 0b0010,
    PgvId = 0b0011,
    Logging = 0b0100,
    /// <summary>
    /// Empty (id 0) and Lap give an empty special function info in the decoder (005).
    /// </summary>
    Empty = 0b0000,
    Lap = 0b0101
}
