namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

/// <summary>
/// Whether an error is current, logged, or of unknown type.
/// </summary>
public enum ErrorType
{
    /// <summary>
    ///     A current SW fault.
    /// </summary>
    Current,

    /// <summary>
    ///     An ACM (Archive Control Module) logged error.
    /// </summary>
    Logged,

    /// <summary>
    ///     The type of this error is not known.
    /// </summary>
    Unknown
}
