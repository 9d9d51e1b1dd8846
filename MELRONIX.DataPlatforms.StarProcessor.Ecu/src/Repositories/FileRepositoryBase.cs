/*
 * Watches folders for files that match one pattern and hands each found path to the subclass
 * through OnFileDetected. AddFolders starts one background task per new folder. That task creates
 * a watcher, wires its events and then scans the folder recursively. When a watcher reports an
 * error, it is restarted, retrying every second if needed, and its folder is rescanned.
 * pendingDirectoryScans counts scans and restarts that have not finished. When enabled, CopyLocal
 * mirrors detected files into a local folder by copying to a temp file and then moving it into
 * place.
 */
using System.Diagnostics;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.StarProcessor.Core.FileSystem;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.PromMetrics;
using System.IO;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories
{
    public abstract class FileRepositoryBase : IDisposable
    {
        private readonly IFileSystemService fileSystemService;
        private readonly string              filePattern;
        private readonly ILogger logger;
        private IRepositoryMetrics metrics;
        /// <summary>
        /// Keys are the live watchers and values are per-watcher lock objects used by ErrorHandler.
        /// The dictionary itself is locked whenever it is read or changed.
        /// </summary>
        private readonly Dictionary < IFileSystemWatcherAdapter, object > fileSystemWatchers = new ();
        /// <summary>
        /// Absolute folder paths already added; a path is scanned only the first time it is added.
        /// CopyLocal also uses these as roots when working out relative paths.
        /// </summary>
        protected readonly HashSet < string > Paths = new ();
        /// <summary>
        /// Raised before each folder scan or watcher restart and lowered when it ends; always
        /// accessed through Interlocked.
        /// </summary>
        private long pendingDirectoryScans;
        private bool copyLocal;
        private bool disposed;
        /// <summary>
        /// Stays empty, with copyLocal false, until SetLocalPath succeeds.
        /// </summary>
        private string localPath = string.Empty;

        protected FileRepositoryBase(IFileSystemService       fileSystemService,
                                     ILogger                  logger,
                                     IRepositoryMetrics       metrics,
                                     string                   filePattern)
        {
            this.logger = logger;
            this.metrics = metrics;
            this.fileSystemService = fileSystemService;
            this.filePattern = filePattern;
        }

        public bool FolderScanPending => Interlocked.Read(ref pendingDirectoryScans) > 0;

        /// <summary>
        /// Can be called from scan tasks and watcher event threads at the same time, and more than
        /// once for one file through change, create, rename and rescan events.
        /// </summary>
        protected abstract void OnFileDetected(string filePath);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns without waiting for the scans. Blank entries are skipped, and so are paths whose
        /// full form is already known; for example "data " and "./data" resolve to the same
        /// absolute path, so the second is ignored.
        /// </summary>
        public void AddFolders(IEnumerable < string > paths)
        {
            foreach (string path in paths)
            {
                string trimmedPath = path.Trim();
                if (string.IsNullOrEmpty(trimmedPath))
                    continue;

                var abspath = Path.GetFullPath(trimmedPath);
                if (!Paths.Add(abspath))
                    continue;
                var swTotal = new Stopwatch();
                metrics.RecordRepositoryScanPending();
                // Raised synchronously, so FolderScanPending is already true when AddFolders
                // returns.
                Interlocked.Increment(ref pendingDirectoryScans);
                // The continuation runs whether the scan task faults or not, so the counter is
                // always lowered and a failure is logged. The stopwatch starts inside the task, so
                // time spent queued is not counted.
                _ = Task.Factory.StartNew(() =>
                                          {
                                              swTotal.Start();
                                              logger.Debug($"Started parsing folder \'{path}\'");
                                              AddFolder(abspath);
                                          })
                     .ContinueWith(x =>
                                   {
                                       swTotal.Stop();
                                       logger.Debug($"Parsing folder \'{path}\' took {swTotal.Elapsed:g}");
                                       if (x.IsFaulted)
                                           logger.Error($"Error while processing path {path}\n{x.Exception?.InnerException}");

                                       metrics.RecordRepositoryScanFinished(swTotal.ElapsedMilliseconds);
                                       Interlocked.Decrement(ref pendingDirectoryScans);
                                   });
            }
        }

        /// <summary>
        /// Replaces the metrics sink; every later record call uses the new one.
        /// </summary>
        public virtual void EnableMetrics(IRepositoryMetrics metrics) => this.metrics = metrics;

        /// <summary>
        /// Copying is turned off first and turned on only after the folder exists and has been
        /// added. If folder creation fails, copying stays disabled. The local folder is also
        /// watched, so files already there are detected too.
        /// </summary>
        public void SetLocalPath(string path, bool copyLocal)
        {
            this.copyLocal = false;
            localPath = string.Empty;
            var localFolder = Path.GetFullPath(path);
            if (!fileSystemService.FolderExists(localFolder))
            {
                try
                {
                    fileSystemService.CreateFolder(localFolder);
                }
                catch (Exception e)
                {
                    logger.Error("Failed to create local folder because of exception." + Environment.NewLine + e);
                    return;
                }
            }

            AddFolders(new [] { localFolder });
            localPath = localFolder;
            this.copyLocal = copyLocal;
        }

        /// <summary>
        /// Opens with FileShare.Read and reads into an array sized to the stream length using a
        /// single Read call.
        /// </summary>
        protected byte[] GetFileBytes(string path)
        {
            using var fs = fileSystemService.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            var data = new byte [ fs.Length ];
            fs.Read(data, 0, data.Length);
            return data;
        }

        /// <summary>
        /// Rebuilds the file's location relative to its watched root under localPath. For example,
        /// root C:\a with file C:\a\x\f.bin and localPath D:\l gives D:\l\x\f.bin. When no root
        /// matches, the file goes directly into localPath.
        /// </summary>
        protected void CopyLocal(string filePath)
        {
            if (!copyLocal)
                return;

            // Get the absolute path 
            var absFilePath = Path.GetFullPath(filePath);
            // Files already inside the local folder are skipped; that folder is watched too, and
            // copying them would target themselves. The comparison is a case-insensitive prefix
            // match.
            if (absFilePath.StartsWith(localPath, StringComparison.InvariantCultureIgnoreCase))
                return;

            var parentPath = Paths
                            .FirstOrDefault(x => filePath.StartsWith(x, StringComparison.InvariantCultureIgnoreCase));

            var localFilePath = string.IsNullOrWhiteSpace(parentPath) 
                                    ? localPath 
                                    : Path.Combine(localPath, Path.GetRelativePath(parentPath, Path.GetDirectoryName(absFilePath)!));
            localFilePath = Path.GetFullPath(Path.Combine(localFilePath, Path.GetFileName(absFilePath)));

            //Skip if the destination file is this file
            if (localFilePath.Equals (absFilePath, StringComparison.InvariantCultureIgnoreCase))
                return;

            //Skip if we already have local copy of a file
            if (fileSystemService.FileExists(localFilePath))
                return;

            // Failing to create the folder is only logged. Any other exception, including ones
            // from AtomicFileCopy, is recorded as a CopyLocal error.
            var localDir = Path.GetDirectoryName(localFilePath);
            try
            {
                if (!fileSystemService.FolderExists(localDir))
                {
                    logger.Debug("Creating local path folder " + localDir);
                    try
                    {
                        fileSystemService.CreateFolder(localDir);
                    }
                    catch (Exception e)
                    {
                        logger.Error("Failed to create local path folder due to exception" +
                                     Environment.NewLine + e);
                        return;
                    }

                }

                // Temp files are staged in the system temp folder.
                AtomicFileCopy(absFilePath, localFilePath, Path.GetTempPath());
            }
            catch (Exception e)
            {
                metrics.RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin.CopyLocal);
                logger.Error("Failed to copy file to local folder because of exception." +
                             Environment.NewLine + e);
            }
        }

        /// <summary>
        /// Runs its body once. disposed is set first, so keep-alive loops and restore timers stop
        /// at their next check. The watchers are disposed under the dictionary lock but are left in
        /// it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            disposed = true;
            if (disposing)
            {
                lock (fileSystemWatchers)
                {
                    foreach (var pair in fileSystemWatchers)
                        pair.Key.Dispose();
                }
            }
        }

        /// <summary>
        /// A missing folder is counted and logged, and no watcher is created for it. The watcher is
        /// registered before the scan, so files arriving during the scan still raise events and may
        /// be reported twice.
        /// </summary>
        private void AddFolder(string pathToFolder)
        {
            if (!fileSystemService.FolderExists(pathToFolder))
            {
                metrics.RecordMissingRepositoryFolder();
                logger.Error("Directory \"" + pathToFolder + "\" does not exist. Ensure it is a valid path to a directory");
                return;
            }

            IFileSystemWatcherAdapter fileSystemWatcher =
                    fileSystemService.CreateFileSystemWatcher(
                                                              pathToFolder,
                                                              filePattern,
                                                              NotifyFilters.LastWrite | NotifyFilters.FileName,
                                                              true);
            fileSystemWatcher.Changed += FileChangedHandler;
            fileSystemWatcher.Created += FileCreatedHandler;
            fileSystemWatcher.Renamed += FileRenamedHandler;
            fileSystemWatcher.Error += ErrorHandler;
            lock (fileSystemWatchers)
            {
                fileSystemWatchers.Add(fileSystemWatcher, new object());
            }
            KeepFSWAlive(fileSystemWatcher);

            ScanFolder(pathToFolder);
        }

        /// <summary>
        /// Searches all subfolders. A failure for one file is counted and logged, and the loop goes
        /// on with the next file. A failure to list the folder ends the scan without a log entry.
        /// The duration is recorded in every case.
        /// </summary>
        private void ScanFolder(string path)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                var files = fileSystemService.GetFilesInFolder(path, filePattern, SearchOption.AllDirectories);
                foreach (var file in files)
                    try
                    {
                        this.OnFileDetected(file);
                    }
                    catch (Exception e)
                    {
                        metrics.RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin.ScanFolder);
                        logger.Error(e.ToString());
                    }
            }
            catch
            {
                // It is not a valid directory, we silently ignore it
            }
            finally
            {
                metrics.RecordRepositoryScanFolderDuration(sw.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// A path starting with \\ counts as network; otherwise the drive type of the path's root
        /// decides.
        /// </summary>
        private static bool IsNetworkPath(string path)
        {
            if (path.StartsWith(@"\\"))
                return true;
            var dirInfo = new DirectoryInfo(path);
            var drvInfo = new DriveInfo(dirInfo.Root.ToString());
            return drvInfo.DriveType == DriveType.Network;
        }

        /// <summary>
        /// Only network folders get this. A background task checks the folder every 5 seconds until
        /// the repository is disposed.
        /// </summary>
        private void KeepFSWAlive(IFileSystemWatcherAdapter fsw)
        {
            if (!IsNetworkPath(fsw.Path)) return;
            // On some network interfaces for some reason file system watcher doesn't keep receiving any events even if it's still enabled.
            // As a workaround we will just periodically touch it.
            _ = Task.Run(async () =>
                               {
                                   while (!disposed)
                                   {
                                       fileSystemService.FolderExists(fsw.Path);
                                       await Task.Delay(5000);
                                   }
                               });
        }

        /// <summary>
        /// Watchers that are not in the dictionary are ignored. The event counts as a pending scan
        /// until monitoring is restored. The per-watcher lock keeps a second error on the same
        /// watcher from starting an overlapping restart.
        /// </summary>
        private void ErrorHandler(object sender, ErrorEventArgs e)
        {
            if (sender is not IFileSystemWatcherAdapter fsw) return;

            var fswLock = AcquireFileSystemWatcherLock(fsw);
            if (fswLock is null) return;

            metrics.RecordRepositoryScanPending();
            Interlocked.Increment(ref pendingDirectoryScans);
            lock (fswLock)
            {
                var sw = Stopwatch.StartNew();
                logger.Debug($"Lost monitoring for folder '{fsw.Path}'. Attempting to restart it");
                metrics.RecordRepositoryFolderDisconnected();

                // Detached so that errors raised during the restart do not start another restart;
                // OnMonitoringRestored attaches it again.
                fsw.Error -= ErrorHandler;

                // Rescans the whole folder so files missed while unmonitored are picked up. This
                // is the only place the restart's pending count is lowered.
                void OnMonitoringRestored()
                {
                    metrics.RecordRepositoryFolderReconnected();
                    logger.Debug($"Restored monitoring for folder '{fsw.Path}' in {sw.Elapsed:g}. Initiating re-scan");
                    fsw.Error += ErrorHandler;
                    ScanFolder(fsw.Path);
                    metrics.RecordRepositoryScanFinished(sw.ElapsedMilliseconds);
                    Interlocked.Decrement(ref pendingDirectoryScans);
                }

                try
                {
                    fsw.Restart();
                }
                catch
                {
                    int restoreAttempt = 0;
                    // One-shot timer restarted by hand after each failed attempt, so attempts are
                    // one second apart and never overlap. These retries run on timer threads
                    // outside the per-watcher lock.
                    var timer = new System.Timers.Timer(1000) { AutoReset = false };

                    void RestoreCallback(object? source, System.Timers.ElapsedEventArgs args)
                    {
                        if (disposed)
                        {
                            timer.Stop();
                            timer.Dispose();
                            return;
                        }
                        // Warns on every tenth attempt, roughly every ten seconds, for example at
                        // attempts 10 and 20.
                        if (++restoreAttempt % 10 == 0)
                            logger.Warning($"Still trying to restore monitoring for folder '{fsw.Path}'. {sw.Elapsed:g} elapsed.");
                        try
                        {
                            fsw.Restart();
                            OnMonitoringRestored();
                        }
                        catch
                        {
                            timer.Start();
                            return;
                        }

                        timer.Dispose();
                    }

                    timer.Elapsed += RestoreCallback;
                    timer.Start();
                    return;
                }

                OnMonitoringRestored();
            }
        }

        /// <summary>
        /// Returns null when the watcher is not registered.
        /// </summary>
        private object? AcquireFileSystemWatcherLock(IFileSystemWatcherAdapter fsw)
        {
            lock (fileSystemWatchers)
            {
                if (!fileSystemWatchers.TryGetValue(fsw, out var fswLock)) return null;
                return fswLock;
            }
        }

        /// <summary>
        /// The renamed event reports the file's new full path. Exceptions from the subclass are
        /// counted and logged, so they do not reach the watcher's event thread; the other two
        /// handlers do the same.
        /// </summary>
        private void FileRenamedHandler(object sender, RenamedEventArgs e)
        {
            try
            {
                metrics.RecordRepositoryActivity(MetricRepositoryActivity.FileRenamed);
                this.OnFileDetected(e.FullPath);
            }
            catch (Exception ex)
            {
                metrics.RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin.FileDetected);
                logger.Error(ex.ToString());
            }
        }

        private void FileCreatedHandler(object sender, FileSystemEventArgs e)
        {
            try
            {
                metrics.RecordRepositoryActivity(MetricRepositoryActivity.FileCreated);
                this.OnFileDetected(e.FullPath);
            }
            catch (Exception ex)
            {
                metrics.RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin.FileDetected);
                logger.Error(ex.ToString());
            }
        }

        private void FileChangedHandler(object sender, FileSystemEventArgs e)
        {
            try
            {
                metrics.RecordRepositoryActivity(MetricRepositoryActivity.FileChanged);
                this.OnFileDetected(e.FullPath);
            }
            catch (Exception ex)
            {
                metrics.RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin.FileDetected);
                logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Copies the source to a uniquely named temp file, then moves that file to the
        /// destination. The destination is checked before the copy and again before the move, and
        /// nothing is done if it already exists.
        /// </summary>
        private void AtomicFileCopy(string source, string destination, string tempFolder)
        {
            if (fileSystemService.FileExists(destination))
                return;

            if (!fileSystemService.FileExists(source))
            {
                metrics.RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin.CopyLocal);
                logger.Error("Failed to create copy file to local folder because source file no longer exists. File path: " + source);
                return;
            }

            // The "N" format gives 32 hex digits with no dashes, followed by ".temp".
            var tempFilePath = Path.Combine(tempFolder, Guid.NewGuid().ToString("N") + ".temp");
            // True only between a successful copy and a successful move; in that window the
            // finally block deletes the temp file, including on the early return and on thrown
            // errors.
            var tempFileCreated = false;
            try
            {
                if (!fileSystemService.FolderExists(tempFolder))
                {
                    try
                    {
                        fileSystemService.CreateFolder(tempFolder);
                    }
                    catch (Exception e)
                    {
                        metrics.RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin.CopyLocal);
                        logger.Error("Failed to create temp local path folder due to exception" +
                                     Environment.NewLine + e);
                        return;
                    }
                }

                try
                {
                    File.Copy(source, tempFilePath);
                    tempFileCreated = true;
                }
                catch (Exception e)
                {
                    logger.Error("Failed to create temp local file due to exception" +
                                 Environment.NewLine + e);
                    return;
                }

                //Skip if the destination appeared in the meantime
                if (fileSystemService.FileExists(destination))
                    return;

                try
                {
                    File.Move(tempFilePath, destination);
                    tempFileCreated = false;
                }
                catch (IOException e)
                {
                    if (fileSystemService.FileExists(source))
                        return;

                    throw new Exception("Failed to move temporary file", e);
                }
                catch (Exception e)
                {
                    throw new Exception("Failed to move temporary file", e);
                }
            }
            finally
            {
                if (tempFileCreated)
                {
                    try
                    {
                        fileSystemService.DeleteFile(tempFilePath);
                    }
                    catch (Exception e)
                    {
                        // A temp file that cannot be deleted is only logged at debug level.
                        logger.Debug("Failed to delete temp file, exception" + Environment.NewLine + e);
                    }
                }
            }
        }
    }
}
