namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// Root object of a Kafka publisher configuration JSON file.
/// </summary>
public class KafkaPublisherFileConfig
{
    /// <summary>
    /// A missing section falls back to an empty design with the "dead-letter" topic.
    /// </summary>
    public PublisherDesignFileConfig Design { get; set; } = new();

    public KafkaProducerBrokerFileConfig KafkaBroker { get; set; } = new();
}
