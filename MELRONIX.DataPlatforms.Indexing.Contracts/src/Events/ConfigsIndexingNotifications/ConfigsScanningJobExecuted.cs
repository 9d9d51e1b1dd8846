/*
 * Reports that a config scan job has run, carrying the time supplied by the caller.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

public class ConfigsScanningJobExecuted(string scanId, ConfigFileType fileType, DateTime executedTime)
    : ConfigsScanningBasedEvent(scanId, fileType)
{
    public DateTime ExecutedTime { get; } = executedTime;
}
