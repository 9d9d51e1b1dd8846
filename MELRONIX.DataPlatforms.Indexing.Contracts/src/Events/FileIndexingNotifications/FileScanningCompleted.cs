/*
 * Event that a file scan finished; CompleteTime is set from the UTC clock as the object is
 * constructed.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;

using System;

public class FileScanningCompleted : IFileIndexingEvent, IExternalEvent
{
    public FileScanningCompleted(string scanId)
    {
        ScanId = scanId;
    }

    public DateTime CompleteTime { get; } = DateTime.UtcNow;

    public string Domain => Events.Domains.FileIndexing;

    public string ScanId { get; }
}
