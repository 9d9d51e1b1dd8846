/*
 * External event recording one config file that failed to index, the time of failure and the error
 * text, tagged with its config file type; Domain is fixed to ConfigsIndexing.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

public class ConfigFileIndexingFailed(
        string filePath,
        DateTime failureTime,
        string errorMessage,
        ConfigFileType configFileType)
    : IConfigsIndexingEvent, IExternalEvent
{
    public string FilePath { get; } = filePath;
    public DateTime FailureTime { get; } = failureTime;
    public string ErrorMessage { get; } = errorMessage;
    public string Domain => Events.Domains.ConfigsIndexing;
    public ConfigFileType ConfigFileType { get; } = configFileType;
}
