namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// The router's publishing configuration.
/// </summary>
public class RoutingConfiguration(KafkaRoutingConfig kafkaRoutingConfig)
{
    public KafkaRoutingConfig KafkaRoutingConfig { get; } = kafkaRoutingConfig;
}
