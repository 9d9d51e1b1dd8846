namespace MELRONIX.DataPlatforms.Abstractions.Services;

public enum ServiceState
{
    /// <summary>
    /// The first member, so it is the enum's default value.
    /// </summary>
    UnInitiated,
    Initiated,
    Running,
    Paused,
    Stopped
}
