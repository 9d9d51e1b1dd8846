namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

/// <summary>
/// Marks every config indexing event.
/// </summary>
public interface IConfigsIndexingEvent : IEvent
{
}
