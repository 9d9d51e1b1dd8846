/*
 * Reports that a config scan job is running, storing the caller's time in ExecutedTime.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

public class ConfigsScanningJobExecuting(string scanId, ConfigFileType fileType, DateTime executedTime)
    : ConfigsScanningBasedEvent(scanId, fileType)
{
    public DateTime ExecutedTime { get; } = executedTime;
}
