namespace MELRONIX.DataPlatforms.Contracts.Base;

/// <summary>
/// Marks the messages that start or end a session.
/// </summary>
public interface ISessionLifeCycleMessage : ISessionBoundData
{
}
