namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// The consuming configuration: one consuming config per route.
/// </summary>
public class ConsumingConfiguration(IReadOnlyList<KafkaConsumingConfig> kafkaConsumingConfigs)
{
    public IReadOnlyList<KafkaConsumingConfig> KafkaConsumingConfigs { get; } = kafkaConsumingConfigs;
}
