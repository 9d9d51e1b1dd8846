/*
 * Event ending a directory scan, with the directory, the scanned extensions and the scan id;
 * Domain is fixed to FileIndexing, and extensions are a read-only list rather than an array.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications;

using System.Collections.Generic;

public class DirectoryScanningCompleted : IFileIndexingEvent, IExternalEvent
{
    public DirectoryScanningCompleted(string directoryPath, IReadOnlyList<string> extensions, string scanId)
    {
        DirectoryPath = directoryPath;
        Extensions = extensions;
        ScanId = scanId;
    }

    public string DirectoryPath { get; }
    public IReadOnlyList<string> Extensions { get; }

    public string Domain => Events.Domains.FileIndexing;

    public string ScanId { get; }
}
