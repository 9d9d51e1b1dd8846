/*
 * Contract for a disposable folder watcher that raises rename, delete, create, change and error
 * events, reports its settings and can be restarted.
 */
using System.IO;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

public interface IFileSystemWatcherAdapter : IDisposable
{
    event RenamedEventHandler Renamed;
    event FileSystemEventHandler Deleted;
    event FileSystemEventHandler Created;
    event FileSystemEventHandler Changed;
    event ErrorEventHandler Error;

    string Path { get; }
    bool IncludeSubdirectories { get; }
    string Filter { get; }
    NotifyFilters NotifyFilter { get; }
    void Restart();
}
