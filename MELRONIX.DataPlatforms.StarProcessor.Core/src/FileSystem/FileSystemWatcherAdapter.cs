/*
 * Wraps a FileSystemWatcher so it can be rebuilt in place. Each setting is kept in a field as well
 * as pushed to the current watcher, which lets Restart dispose the watcher and build a new one
 * from those fields. Events from whichever watcher is current are re-raised with the adapter as
 * sender, so subscribers keep their handlers across a Restart.
 */
using System.IO;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;

internal class FileSystemWatcherAdapter : IFileSystemWatcherAdapter
{
    private System.IO.FileSystemWatcher fsw;

    public FileSystemWatcherAdapter()
    {
        fsw = new System.IO.FileSystemWatcher();
        // The handlers are wired at once, and the settings arrive later through the properties.
        SubscribeToEvents();
    }

    public event RenamedEventHandler Renamed;

    public event FileSystemEventHandler Deleted;

    public event FileSystemEventHandler Created;

    public event FileSystemEventHandler Changed;

    public event ErrorEventHandler Error;


    private bool enableRaisingEvents;


    private NotifyFilters notifyFilter;


    private string filter;


    private bool includeSubdirectories;


    private string path;

    public string Path
    {
        get => path;
        // Each setter stores the value first so Restart can reuse it, then forwards it to the
        // current watcher inside a lock on that watcher.
        set
        {
            path = value;
            lock (fsw)
            {
                fsw.Path = value;
            }
        }
    }

    public bool IncludeSubdirectories
    {
        get => includeSubdirectories;
        set
        {
            includeSubdirectories = value;
            lock (fsw)
            {
                fsw.IncludeSubdirectories = value;
            }
        }
    }

    public string Filter
    {
        get => filter;
        set
        {
            filter = value;
            lock (fsw)
            {
                fsw.Filter = value;
            }
        }
    }

    public NotifyFilters NotifyFilter
    {
        get => notifyFilter;
        set
        {
            notifyFilter = value;
            lock (fsw)
            {
                fsw.NotifyFilter = value;
            }
        }
    }

    public bool EnableRaisingEvents
    {
        get => enableRaisingEvents;
        set
        {
            enableRaisingEvents = value;

            lock (fsw)
            {
                fsw.EnableRaisingEvents = value;
            }
        }
    }

    /// <summary>
    /// Does nothing while events are disabled. Otherwise it throws DirectoryNotFoundException if
    /// the stored path is gone, then replaces the watcher with one built from the stored settings
    /// with events on, and resubscribes.
    /// </summary>
    public void Restart()
    {
        if (enableRaisingEvents)
        {
            if (!Directory.Exists(path)) throw new DirectoryNotFoundException("Directory not found: " + path);

            lock (fsw)
            {
                // Unsubscribing first stops the old watcher from calling the adapter's handlers
                // once it is replaced.
                UnsubscribeFromEvents();
                // The old watcher is disposed before it is replaced.
                fsw.Dispose();
                fsw = new System.IO.FileSystemWatcher
                {
                    Path = path,
                    Filter = Filter,
                    IncludeSubdirectories = IncludeSubdirectories,
                    NotifyFilter = NotifyFilter,
                    EnableRaisingEvents = true
                };
                SubscribeToEvents();
            }
        }
    }


    /// <summary>
    /// Disposes only the current watcher, and the adapter's own event subscribers stay attached.
    /// </summary>
    public void Dispose()
    {
        fsw.Dispose();
    }

    private void SubscribeToEvents()
    {
        fsw.Error += OnError;
        fsw.Changed += OnChanged;
        fsw.Created += OnCreated;
        fsw.Deleted += OnDeleted;
        fsw.Renamed += OnRenamed;
    }

    /// <summary>
    /// Re-raises the event with this adapter, not the inner watcher, as sender.
    /// </summary>
    private void OnRenamed(object sender, RenamedEventArgs e)
    {
        Renamed?.Invoke(this, e);
    }

    private void OnDeleted(object sender, FileSystemEventArgs e)
    {
        Deleted?.Invoke(this, e);
    }

    private void OnCreated(object sender, FileSystemEventArgs e)
    {
        Created?.Invoke(this, e);
    }

    private void OnChanged(object sender, FileSystemEventArgs e)
    {
        Changed?.Invoke(this, e);
    }

    private void OnError(object sender, ErrorEventArgs e)
    {
        Error?.Invoke(this, e);
    }

    private void UnsubscribeFromEvents()
    {
        fsw.Error -= OnError;
        fsw.Changed -= OnChanged;
        fsw.Created -= OnCreated;
        fsw.Deleted -= OnDeleted;
        fsw.Renamed -= OnRenamed;
    }
}
