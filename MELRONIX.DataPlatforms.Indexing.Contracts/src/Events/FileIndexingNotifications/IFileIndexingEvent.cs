/*
 * Extends IEvent with the scan id that each file indexing event carries.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;

public interface IFileIndexingEvent : IEvent
{
    string ScanId { get; }
}
