namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// One consumed route: its consumer connection, the route, its topic's metadata and the security (null when none).
/// </summary>
public class KafkaConsumingConfig(
    KafkaListeningConfig kafkaListeningConfig,
    KafkaRoute kafkaRoutes,
    KafkaTopicMetaData routesMetaData,
    KafkaSecurityConfig? security = null)
{
    public KafkaListeningConfig KafkaListeningConfig { get; } = kafkaListeningConfig;

    public KafkaRoute KafkaRoutes { get; } = kafkaRoutes;

    public KafkaTopicMetaData RoutesMetaData { get; } = routesMetaData;

    public KafkaSecurityConfig? Security { get; } = security;
}
