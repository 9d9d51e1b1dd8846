/*
 * Event opening a directory scan with its directory, extensions and scan id; Domain is fixed to
 * FileIndexing. Extensions holds the caller's array itself, so later changes to that array show
 * through.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;

public class DirectoryScanningStarted : IFileIndexingEvent, IExternalEvent
{
    public DirectoryScanningStarted(string directoryPath, string[] extensions, string scanId)
    {
        DirectoryPath = directoryPath;
        Extensions = extensions;
        ScanId = scanId;
    }

    public string DirectoryPath { get; }
    public string[] Extensions { get; }

    public string Domain => Events.Domains.FileIndexing;

    public string ScanId { get; }
}
