namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// Producer connection: the bootstrap servers and the other librdkafka properties by key.
/// </summary>
public class KafkaPublishingConfig(string bootstrapServers, IReadOnlyDictionary<string, string> properties)
{
    public string BootstrapServers { get; } = bootstrapServers;

    public IReadOnlyDictionary<string, string> Properties { get; } = properties;

    public KafkaPublishingConfig WithProperties(IReadOnlyDictionary<string, string> properties) =>
        new(BootstrapServers, properties);
}
