/*
 * The two config file kinds that config indexing events are tagged with: Cfg and Pgv.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

public enum ConfigFileType
{
    Cfg,
    Pgv
}
