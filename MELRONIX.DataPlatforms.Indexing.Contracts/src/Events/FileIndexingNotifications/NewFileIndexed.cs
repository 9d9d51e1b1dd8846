/*
 * Event carrying an array of file paths and a scan id in the FileIndexing domain; it has the same
 * shape as FileIndexUpdated and FileIndexDeleted.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.FileIndexingNotifications
{
    public class NewFileIndexed : IFileIndexingEvent, IExternalEvent
    {
        public NewFileIndexed(string[] filePaths, string scanId)
        {
            FilePaths = filePaths;
            ScanId = scanId;
        }

        public string[] FilePaths { get; }

        public string Domain => Events.Domains.FileIndexing;

        public string ScanId { get; }
    }
}
