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

    SomeRestricted = 2
}
