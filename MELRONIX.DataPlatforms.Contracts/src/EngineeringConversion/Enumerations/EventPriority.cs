namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

public enum EventPriority
{
    /// <summary>
    /// Lower numbers mean higher priority; 0 means no priority was given.
    /// </summary>
    Unspecified = 0,

    /// <summary>
    ///     Indicates a critical event e.g. AnyFailure, that should initiate an alarm on ACP's Models.
    /// </summary>
    Critical = 1,

    /// <summary>
    ///     Indicates a high priority event e.g. Overtemp, which should be displayed to the operator.
    /// </summary>
    High = 2,

    /// <summary>
    ///     Indicates an event that is generally interesting but not immediately actionable e.g.
    ///     PowerOn/PowerOff events.
    /// </summary>
    Medium = 3,

    /// <summary>
    ///     Indicates a low priority event e.g. startup or debug information which may have limited
    ///     use to those reviewing the data.
    /// </summary>
    Low = 4,

    /// <summary>
    ///     Indicates a debug only event, to be used only for debugging purposes > log only.
    /// </summary>
    Debug = 5
}
