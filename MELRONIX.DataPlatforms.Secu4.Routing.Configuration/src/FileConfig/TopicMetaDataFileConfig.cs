namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// Per-topic partitioning and replication in a configuration file's
/// <c>Design.TopicsMetaData</c>.
/// </summary>
public class TopicMetaDataFileConfig
{
    public string Topic { get; set; } = string.Empty;

    /// <summary>
    /// Null when the count is not given; only the topic name is then known.
    /// </summary>
    public int? NumberOfPartitions { get; set; }

    public short? ReplicationFactor { get; set; }
}
