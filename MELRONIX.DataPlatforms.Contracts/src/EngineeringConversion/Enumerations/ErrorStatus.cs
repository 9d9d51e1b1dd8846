namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

/// <summary>
/// Whether an error is set, cleared, or has an unknown status.
/// </summary>
public enum ErrorStatus
{
    /// <summary>
    ///     Indicates that this error has been set (action is required).
    /// </summary>
    Set,

    /// <summary>
    ///     Indicates this error has cleared.
    /// </summary>
    Cleared,

    /// <summary>
    ///     Indicates that the status of this error is unknown.
    /// </summary>
    Unknown
}
