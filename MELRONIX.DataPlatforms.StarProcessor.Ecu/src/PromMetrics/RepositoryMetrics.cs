using Prometheus;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.PromMetrics;

/// <summary>
/// Records the repository metrics in the default prometheus-net registry; instances share the
/// metrics and differ by the "repository" label.
/// </summary>
public class RepositoryMetrics : IRepositoryMetrics
{
    /// <summary>
    /// These metrics are static, so every instance feeds the same series, told apart only by the
    /// repository label. Two instances with the same repository name add to one series.
    /// </summary>
    private static readonly Histogram SearchDuration = Metrics.CreateHistogram("star_repository_search_duration_milliseconds", "duration of CFG, PGV and PUL searches", new HistogramConfiguration { LabelNames = new[] { "repository", "file_type", "outcome" } });
    private static readonly Counter MissingFolders = Metrics.CreateCounter("star_repository_missing_folders_total", "folders that did not exist when added", new[] { "repository" });
    private static readonly Counter Activity = Metrics.CreateCounter("star_repository_file_events_total", "file system events seen by the repository", new[] { "repository", "activity" });
    private static readonly Counter FileSystemErrors = Metrics.CreateCounter("star_repository_file_system_errors_total", "file system errors by origin", new[] { "repository", "origin" });
    /// <summary>
    /// Raised by RecordRepositoryScanPending and lowered by RecordRepositoryScanFinished. Each
    /// start needs exactly one finish, or the gauge drifts.
    /// </summary>
    private static readonly Gauge PendingScans = Metrics.CreateGauge("star_repository_pending_scans", "folder scans started and not yet finished", new[] { "repository" });
    private static readonly Histogram ScanWait = Metrics.CreateHistogram("star_repository_scan_wait_milliseconds", "time a scan was pending before it finished", new HistogramConfiguration { LabelNames = new[] { "repository" } });
    private static readonly Histogram ScanFolderDuration = Metrics.CreateHistogram("star_repository_scan_folder_duration_milliseconds", "duration of one folder scan", new HistogramConfiguration { LabelNames = new[] { "repository" } });
    /// <summary>
    /// Raised on disconnect and lowered on reconnect, so the two calls must come in pairs for each
    /// folder.
    /// </summary>
    private static readonly Gauge DisconnectedFolders = Metrics.CreateGauge("star_repository_disconnected_folders", "watched folders whose monitoring is lost", new[] { "repository" });

    private readonly string repository;

    public RepositoryMetrics(string repository)
    {
        this.repository = repository;
    }

    /// <summary>
    /// The file_type label takes only the lower-case values "pul", "cfg" and "pgv".
    /// </summary>
    public void RecordPulSearch(long millis, MetricSearchOutcome outcome) => RecordSearch("pul", millis, outcome);

    public void RecordCfgSearch(long millis, MetricSearchOutcome outcome) => RecordSearch("cfg", millis, outcome);

    public void RecordPgvSearch(long millis, MetricSearchOutcome outcome) => RecordSearch("pgv", millis, outcome);

    public void RecordMissingRepositoryFolder() => MissingFolders.WithLabels(repository).Inc();

    /// <summary>
    /// The label is the enum member name, so renaming a member starts a new series.
    /// </summary>
    public void RecordRepositoryActivity(MetricRepositoryActivity activity) => Activity.WithLabels(repository, activity.ToString()).Inc();

    public void RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin origin) => FileSystemErrors.WithLabels(repository, origin.ToString()).Inc();

    public void RecordRepositoryScanPending() => PendingScans.WithLabels(repository).Inc();

    public void RecordRepositoryScanFinished(long waitMillis)
    {
        PendingScans.WithLabels(repository).Dec();
        ScanWait.WithLabels(repository).Observe(waitMillis);
    }

    public void RecordRepositoryScanFolderDuration(long millis) => ScanFolderDuration.WithLabels(repository).Observe(millis);

    public void RecordRepositoryFolderDisconnected() => DisconnectedFolders.WithLabels(repository).Inc();

    public void RecordRepositoryFolderReconnected() => DisconnectedFolders.WithLabels(repository).Dec();

    private void RecordSearch(string fileType, long millis, MetricSearchOutcome outcome)
        => SearchDuration.WithLabels(repository, fileType, outcome.ToString()).Observe(millis);
}
