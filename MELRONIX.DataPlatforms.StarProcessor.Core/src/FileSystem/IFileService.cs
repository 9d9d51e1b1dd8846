namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

/// <summary>
/// File existence checks and deletes behind an interface.
/// </summary>
public interface IFileService
{
    bool Exists(string path);
    void Delete(string path);
}
