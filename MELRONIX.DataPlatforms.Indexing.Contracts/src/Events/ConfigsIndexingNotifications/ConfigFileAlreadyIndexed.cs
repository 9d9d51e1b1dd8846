/*
 * Immutable external event reporting that a file of the given config type was already indexed;
 * Domain is always the ConfigsIndexing constant.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

public class ConfigFileAlreadyIndexed(string filePath, ConfigFileType configFileType)
    : IConfigsIndexingEvent, IExternalEvent
{
    public string FilePath { get; } = filePath;
    public string Domain => Events.Domains.ConfigsIndexing;
    public ConfigFileType ConfigFileType { get; } = configFileType;
}
