using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;
using MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

public class JsonKafkaPublisherConfigurationProvider : IRoutingConfigurationProvider
{
    private readonly string filePath;
    private readonly ISecretResolver secretResolver;
    private readonly IKafkaSecurityConfigProvider? securityConfigProvider;
    private RoutingConfiguration? cached;

    /// <param name="filePath">Path to a JSON file shaped by <see cref="KafkaPublisherFileConfig"/> (topics-design section + kafkaBroker placeholder).</param>
    /// <param name="secretResolver">Resolves <c>${VAR}</c> placeholders. Defaults to reading environment variables.</param>
    public JsonKafkaPublisherConfigurationProvider(string filePath = "kafka-publisher.json",
                                                   ISecretResolver? secretResolver = null,
                                                   IKafkaSecurityConfigProvider? securityConfigProvider = null)
    {
        this.filePath = filePath;
        this.secretResolver = secretResolver ?? new EnvironmentVariableSecretResolver();
        this.securityConfigProvider = securityConfigProvider;
    }

    /// <summary>
    /// Caching also fixes the security override at the first call: securityConfigProvider.Provide
    /// is only called once.
    /// </summary>
    public RoutingConfiguration Provide()
    {
        if (this.cached is not null)
        {
            return this.cached;
        }

        var fileConfig = KafkaConfigJson.ReadFile<KafkaPublisherFileConfig>(this.filePath);
        this.cached = Map(fileConfig, this.secretResolver, this.securityConfigProvider?.Provide());

        return this.cached;
    }

    private static RoutingConfiguration Map(KafkaPublisherFileConfig fc, ISecretResolver secrets, KafkaSecurityConfig? securityOverride)
    {
        var b = fc.KafkaBroker;
        var d = fc.Design;

        // Numbers are formatted with the current culture through ToString; the booleans become
        // "true"/"false" through ToLowerInvariant, as Kafka expects.
        var properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["compression.type"]                             = b.CompressionType,
            ["compression.level"]                            = b.CompressionLevel.ToString(),
            ["linger.ms"]                                    = b.LingerMs.ToString(),
            ["queue.buffering.max.messages"]                 = b.QueueBufferingMaxMessages.ToString(),
            ["queue.buffering.max.kbytes"]                   = b.QueueBufferingMaxKbytes.ToString(),
            ["batch.size"]                                   = b.BatchSize.ToString(),
            ["acks"]                                         = b.Acks,
            ["max.in.flight.requests.per.connection"]        = b.MaxInFlight.ToString(),
            ["enable.idempotence"]                           = b.EnableIdempotence.ToString().ToLowerInvariant(),
            ["request.timeout.ms"]                           = b.RequestTimeoutMs.ToString(),
            ["message.max.bytes"]                            = b.MessageMaxBytes.ToString(),
            ["message.timeout.ms"]                           = b.MessageTimeoutMs.ToString(),
        };
        // client.id is left out entirely when empty, rather than set to an empty string.
        if (!string.IsNullOrEmpty(b.ClientId))
        {
            properties["client.id"] = b.ClientId;
        }

        var broker = new KafkaPublishingConfig(b.BootstrapServers, properties);

        var routes = d.Routes
            .Select(r => new KafkaRoute(r.Name, r.Topic, r.Partition))
            .ToList();

        var meta = d.TopicsMetaData
            .Select(m => new KafkaTopicMetaData(m.Topic, m.NumberOfPartitions, m.ReplicationFactor))
            .ToList();

        // When an override is supplied, the file's security section is not mapped at all, so its
        // placeholders are never resolved and its protocol name is never validated.
        var security = securityOverride ?? KafkaSecurityConfigMapper.Map(b.Security, secrets);

        return new RoutingConfiguration(new KafkaRoutingConfig(broker, routes, meta, d.DeadLetterTopic, security));
    }
}
