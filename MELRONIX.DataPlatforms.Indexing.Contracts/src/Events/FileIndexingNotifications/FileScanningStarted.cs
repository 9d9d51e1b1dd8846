/*
 * Event that a file scan began; StartTime is the UTC time at which this object was constructed.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;

public class FileScanningStarted : IFileIndexingEvent, IExternalEvent
{
    public FileScanningStarted(string scanId)
    {
        ScanId = scanId;
    }

    public DateTime StartTime { get; } = DateTime.UtcNow;

    public string Domain => Events.Domains.FileIndexing;

    public string ScanId { get; }
}
