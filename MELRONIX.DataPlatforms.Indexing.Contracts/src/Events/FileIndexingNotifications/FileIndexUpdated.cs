/*
 * Event listing file paths whose index entries were updated in the scan with the given id; Domain
 * is FileIndexing.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;


public class FileIndexUpdated : IFileIndexingEvent, IExternalEvent
{
    public FileIndexUpdated(string[] filePaths, string scanId)
    {
        FilePaths = filePaths;
        ScanId = scanId;
    }

    public string[] FilePaths { get; }

    public string Domain => Events.Domains.FileIndexing;

    public string ScanId { get; }
}
