/*
 * Abstract base for config scan events: subclasses pass a scan id and file type to the
 * constructor, and all of them report the ConfigsIndexing domain through the non-virtual Domain.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

public abstract class ConfigsScanningBasedEvent : IConfigsIndexingEvent, IExternalEvent
{
    protected ConfigsScanningBasedEvent(string scanId, ConfigFileType fileType)
    {
        ScanId = scanId;
        FileType = fileType;
    }

    public string ScanId { get; }
    public ConfigFileType FileType { get; }
    public string Domain => Events.Domains.ConfigsIndexing;
}
