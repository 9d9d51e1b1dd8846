/*
 * Marks a config scan as started; unlike the other scan events shown, StartTime has a public
 * setter.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications
{
    public class ConfigsScanningStarted(string scanId, ConfigFileType fileType, DateTime startTime)
        : ConfigsScanningBasedEvent(scanId, fileType)
    {
        public DateTime StartTime { get; set; } = startTime;
    }
}
