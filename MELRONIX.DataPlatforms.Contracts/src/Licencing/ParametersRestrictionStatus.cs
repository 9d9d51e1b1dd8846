namespace MELRONIX.DataPlatforms.Contracts.Licencing;

/// <summary>
///     Used to determine how parameters should be restricted.
/// </summary>
public enum ParametersRestrictionStatus
{
    /// <summary>
    /// SomeRestricted means restriction must be checked for each parameter.
    /// </summary>
    AllRestricted = 0,

    AllUnrestricted = 1,

    SomeRestricted = 2,

    /// <summary>
    /// No setting read for the application yet.
    /// </summary>
    Blank = 3,

    /// <summary>
    /// Only the unlocked parameters are unrestricted.
    /// </summary>
    Restricted = 4
}
