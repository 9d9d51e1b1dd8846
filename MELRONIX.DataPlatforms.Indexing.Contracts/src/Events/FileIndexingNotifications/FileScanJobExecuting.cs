/*
 * Event that a file scan job is running; Time is the UTC moment of construction, and Domain is
 * FileIndexing.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;

public class FileScanJobExecuting : IFileIndexingEvent, IExternalEvent
{
    public FileScanJobExecuting(string scanId)
    {
        ScanId = scanId;
        Time = DateTime.UtcNow;
    }

    public DateTime Time { get; }

    public string Domain => Events.Domains.FileIndexing;

    public string ScanId { get; }
}
