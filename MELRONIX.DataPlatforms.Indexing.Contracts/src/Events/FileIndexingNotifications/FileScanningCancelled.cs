/*
 * Event that a file scan was cancelled; CancelTime is stamped in UTC by its initializer when the
 * object is created.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;

using System;

public class FileScanningCancelled : IFileIndexingEvent, IExternalEvent
{
    public FileScanningCancelled(string scanId)
    {
        ScanId = scanId;
    }

    public DateTime CancelTime { get; } = DateTime.UtcNow;

    public string Domain => Events.Domains.FileIndexing;

    public string ScanId { get; }
}
