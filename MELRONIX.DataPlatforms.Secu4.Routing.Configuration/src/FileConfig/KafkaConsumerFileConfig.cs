namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// Root object of a Kafka consumer configuration JSON file.
/// </summary>
public class KafkaConsumerFileConfig
{
    /// <summary>
    /// A missing section falls back to an empty design with no routes.
    /// </summary>
    public ConsumerDesignFileConfig Design { get; set; } = new();

    /// <summary>
    /// A missing section falls back to localhost:9092 with a generated group id and plaintext
    /// security.
    /// </summary>
    public KafkaConsumerBrokerFileConfig KafkaBroker { get; set; } = new();
}
