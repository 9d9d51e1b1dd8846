/*
 * Event carrying the file paths whose index entries were deleted, tied to one scan by its id, in
 * the FileIndexing domain.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications
{
    public class FileIndexDeleted : IFileIndexingEvent, IExternalEvent
    {
        public FileIndexDeleted(string[] filePaths, string scanId)
        {
            FilePaths = filePaths;
            ScanId = scanId;
        }

        public string[] FilePaths { get; }

        public string Domain => Events.Domains.FileIndexing;

        public string ScanId { get; }
    }
}
