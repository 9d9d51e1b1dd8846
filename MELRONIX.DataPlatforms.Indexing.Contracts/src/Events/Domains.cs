/*
 * Domain names that external events expose and NotificationEnvelope copies into its Domain.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events;

public static class Domains
{
    public const string FileIndexing = "FileIndexing";
    public const string ConfigsIndexing = "ConfigsIndexing";
}
