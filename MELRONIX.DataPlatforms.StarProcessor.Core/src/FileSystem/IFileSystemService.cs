using System.IO;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

/// <summary>
/// File and folder operations behind an interface so callers can be tested without touching the
/// disk.
/// </summary>
public interface IFileSystemService
{
    /// <summary>
    /// Determines whether the specified file exists.
    /// </summary>
    /// <returns>True if the caller has the required permissions and path contains the name of an existing file; otherwise, false.</returns>
    public bool FileExists(string filePath);

    /// <summary>
    /// Deletes the specified file.
    /// </summary>
    /// <returns>True if file was deleted; otherwise, false.</returns>
    public bool DeleteFile(string filePath);

    /// <summary>
    /// The defaults open an existing file or create a new one, read-only, with no sharing, so other
    /// openers are refused while it is held.
    /// </summary>
    IFileStreamAdapter OpenFileOrCreate(
        string fileName,
        FileMode fileMode = FileMode.OpenOrCreate,
        FileAccess fileAccess = FileAccess.Read,
        FileShare fileShare = FileShare.None);

    /// <summary>
    /// Creates a new file and returns a stream over it.
    /// </summary>
    IFileStreamAdapter CreateFile(string fileName);

    /// <summary>
    /// All open options must be given explicitly; there are no defaults here.
    /// </summary>
    IFileStreamAdapter OpenFile(
        string fileName,
        FileMode fileMode,
        FileAccess fileAccess,
        FileShare fileShare);

    /// <summary>
    /// Opens an existing file for reading.
    /// </summary>
    IFileStreamAdapter OpenRead(string fileName);

    void CreateFolder(string path);
    void DeleteFolder (string path);
    bool FolderExists(string path);
    IEnumerable<string> GetFilesInFolder(string folder, string searchPattern, SearchOption searchOption);
    /// <summary>
    /// The filter and notify flags decide which changes raise events, and subfolders are watched
    /// only when includeSubDirectories is true.
    /// </summary>
    IFileSystemWatcherAdapter CreateFileSystemWatcher(
        string folderPath, 
        string filter, 
        NotifyFilters notifyFilters,
        bool includeSubDirectories);
    /// <summary>
    /// Returns an int status rather than a bool, so callers must check the returned code.
    /// </summary>
    int CanAccessFileInReadOnlyMode(string filePath);
}
