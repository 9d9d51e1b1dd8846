/*
 * Marks a config scan as completed, adding the completion time to the base scan id and type.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

public class ConfigsScanningCompleted(string scanId, ConfigFileType fileType, DateTime completedTime)
    : ConfigsScanningBasedEvent(scanId, fileType)
{
    public DateTime CompletedTime { get; } = completedTime;
}
