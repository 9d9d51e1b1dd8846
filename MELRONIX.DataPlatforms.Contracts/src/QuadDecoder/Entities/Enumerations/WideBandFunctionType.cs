namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

/// <summary>
///     Defines DORDAVIA's values for different wideband SF types.
/// </summary>
public enum WideBandFunctionType
{
    /// <summary>
    /// The only wideband type defined.
    /// </summary>
    ELCB = 0b00
}
