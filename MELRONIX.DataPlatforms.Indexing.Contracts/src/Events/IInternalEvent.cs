namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events;

/// <summary>
/// Marks an event that stays inside the service and goes into no envelope.
/// </summary>
public interface IInternalEvent : IEvent
{
}
