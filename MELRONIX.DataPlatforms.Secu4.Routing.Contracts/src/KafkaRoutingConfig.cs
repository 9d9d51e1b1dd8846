namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// Publishing side: the producer connection, the routes, their topics' metadata, the dead-letter topic and
/// the security (null when none).
/// </summary>
public class KafkaRoutingConfig(
    KafkaPublishingConfig kafkaPublishingConfig,
    IReadOnlyList<KafkaRoute> kafkaRoutes,
    IReadOnlyList<KafkaTopicMetaData> routesMetaData,
    string deadLetterTopic,
    KafkaSecurityConfig? security = null)
{
    public KafkaPublishingConfig KafkaPublishingConfig { get; } = kafkaPublishingConfig;

    public IReadOnlyList<KafkaRoute> KafkaRoutes { get; } = kafkaRoutes;

    public IReadOnlyList<KafkaTopicMetaData> RoutesMetaData { get; } = routesMetaData;

    public string DeadLetterTopic { get; } = deadLetterTopic;

    public KafkaSecurityConfig? Security { get; } = security;
}
