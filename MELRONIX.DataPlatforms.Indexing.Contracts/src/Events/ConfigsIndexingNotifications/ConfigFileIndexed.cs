/*
 * External event listing the paths indexed at one time for a single config file type; Domain is
 * fixed to ConfigsIndexing, and the list reference is stored as passed.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events.ConfigsIndexingNotifications;

using System.Collections.Generic;

public class ConfigFileIndexed(IReadOnlyList<string> filePaths, DateTime indexTime, ConfigFileType configFileType)
    : IConfigsIndexingEvent, IExternalEvent
{
    public IReadOnlyList<string> FilePaths { get; } = filePaths;
    public DateTime IndexTime { get; } = indexTime;
    public string Domain => Events.Domains.ConfigsIndexing;
    public ConfigFileType ConfigFileType { get; } = configFileType;
}
