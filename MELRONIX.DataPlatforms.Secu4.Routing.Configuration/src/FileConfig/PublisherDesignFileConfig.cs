using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// The publisher design section of <c>kafka-publisher.json</c>: the dead-letter
/// topic, the producer routes, and per-topic partitioning/replication metadata.
/// </summary>
public class PublisherDesignFileConfig
{
    /// <summary>
    /// Applies whenever the file does not name a dead-letter topic.
    /// </summary>
    public string DeadLetterTopic { get; set; } = "dead-letter";

    public List<RouteFileConfig> Routes { get; set; } = new();

    public List<TopicMetaDataFileConfig> TopicsMetaData { get; set; } = new();
}
