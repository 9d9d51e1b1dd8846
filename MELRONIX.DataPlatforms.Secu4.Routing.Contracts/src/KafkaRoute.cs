namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// Maps a logical route name to a Kafka topic and an optional partition (null leaves it to the producer).
/// </summary>
public class KafkaRoute(string name, string topic, int? partition = null)
{
    public string Name { get; } = name;

    public string Topic { get; } = topic;

    public int? Partition { get; } = partition;
}
