/*
 * Declares the metric sink that repositories report to. It covers PUL, CFG and PGV search timings
 * with an outcome, file activity, file-system errors by origin, scan lifecycle and folder
 * duration, and folder disconnects and reconnects. The enums classify those reports.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.PromMetrics;

public interface IRepositoryMetrics
{
    void RecordPulSearch(long millis, MetricSearchOutcome outcome);

    void RecordCfgSearch(long millis, MetricSearchOutcome outcome);

    void RecordPgvSearch(long millis, MetricSearchOutcome outcome);

    void RecordMissingRepositoryFolder();

    void RecordRepositoryActivity(MetricRepositoryActivity activity);

    void RecordRepositoryFileSystemError(MetricRepositoryErrorOrigin origin);

    void RecordRepositoryScanPending();

    void RecordRepositoryScanFinished(long waitMillis);

    void RecordRepositoryScanFolderDuration(long millis);

    void RecordRepositoryFolderDisconnected();

    void RecordRepositoryFolderReconnected();
}

public enum MetricSearchOutcome
{
    Ok,
    Missing,
    Unusable,
}

public enum MetricRepositoryActivity
{
    FileRenamed,
    FileCreated,
    FileChanged
}

public enum MetricRepositoryErrorOrigin
{
    ScanFolder,
    SetLocalPath,
    CopyLocal,
    FileDetected
}
