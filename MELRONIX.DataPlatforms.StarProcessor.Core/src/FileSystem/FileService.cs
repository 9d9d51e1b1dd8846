using System.IO;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

/// <summary>
/// Forwards to System.IO.File.
/// </summary>
public class FileService : IFileService
{
    public bool Exists(string path) => File.Exists(path);

    /// <summary>
    /// File.Delete does not throw for a missing file, only for a missing directory.
    /// </summary>
    public void Delete(string path) => File.Delete(path);
}
