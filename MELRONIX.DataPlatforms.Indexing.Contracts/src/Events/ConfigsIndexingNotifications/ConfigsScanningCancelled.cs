/*
 * Marks a config scan as cancelled, adding the cancellation time to the base scan id and type.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

public class ConfigsScanningCancelled(string scanId, ConfigFileType fileType, DateTime cancelledTime)
    : ConfigsScanningBasedEvent(scanId, fileType)
{
    public DateTime CancelledTime { get; } = cancelledTime;
}
