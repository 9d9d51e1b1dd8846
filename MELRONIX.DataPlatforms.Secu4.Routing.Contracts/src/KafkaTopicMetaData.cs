namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// Partitioning and replication of a topic; null counts are not given.
/// </summary>
public class KafkaTopicMetaData(string topic, int? numberOfPartitions = null, short? replicationFactor = null)
{
    public string Topic { get; } = topic;

    public int? NumberOfPartitions { get; } = numberOfPartitions;

    public short? ReplicationFactor { get; } = replicationFactor;
}
