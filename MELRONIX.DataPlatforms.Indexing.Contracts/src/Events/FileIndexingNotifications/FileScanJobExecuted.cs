/*
 * Event that a file scan job ran; Time is taken from the UTC clock when the event is constructed,
 * not passed in.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;

using System;

public class FileScanJobExecuted : IFileIndexingEvent, IExternalEvent
{
    public FileScanJobExecuted(string scanId)
    {
        ScanId = scanId;
        Time = DateTime.UtcNow;
    }

    public DateTime Time { get; }

    public string Domain => Events.Domains.FileIndexing;

    public string ScanId { get; }
}
