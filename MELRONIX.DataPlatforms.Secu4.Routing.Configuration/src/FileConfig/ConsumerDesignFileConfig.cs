using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// The consumer design section of <c>kafka-consumer.json</c>: the consumer routes
/// plus per-topic partitioning/replication metadata.
/// </summary>
public class ConsumerDesignFileConfig
{
    /// <summary>
    /// An absent section yields an empty list, which produces a configuration with no routes.
    /// </summary>
    public List<ConsumerRouteFileConfig> Routes { get; set; } = new();

    public List<TopicMetaDataFileConfig> TopicsMetaData { get; set; } = new();
}
