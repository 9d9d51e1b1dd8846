/*
 * Builds a routing configuration from a single publisher JSON file. Broker settings become a
 * string property dictionary, design routes and topic metadata become lists, and the security
 * section is mapped unless an injected security provider supplies it instead. Provide reads and
 * maps the file on its first successful call and caches that result. It implements the same
 * provider interface that the broker override provider wraps.
 */
using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;
using MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

public class JsonKafkaPublisherConfigurationProvider : IRoutingConfigurationProvider
{
    private readonly string filePath;
    private readonly ISecretResolver secretResolver;
    private readonly IKafkaSecurityConfigProvider? securityConfigProvider;
    /// <summary>
    /// Stays null if reading or mapping throws, so the next Provide call retries.
    /// </summary>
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

    public RoutingConfiguration Provide()
    {
        if (this.cached is not null)
        {
            return this.cached;
        }

        // ReadFile throws InvalidOperationException when the JSON deserialises to null, naming the
        // type and the path.
        var fileConfig = KafkaConfigJson.ReadFile<KafkaPublisherFileConfig>(this.filePath);
        // When no provider is injected, ?.Provide() yields null, which makes Map fall back to the
        // file's security section.
        this.cached = Map(fileConfig, this.secretResolver, this.securityConfigProvider?.Provide());

        return this.cached;
    }

    private static RoutingConfiguration Map(KafkaPublisherFileConfig fc, ISecretResolver secrets, KafkaSecurityConfig? securityOverride)
    {
        var kafkaBroker = fc.KafkaBroker;
        var design = fc.Design;

        // Every value is stored as a string, and EnableIdempotence true becomes "true" instead of
        // "True". The case-insensitive comparer lets override files match these keys whatever
        // their case.
        var properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["compression.type"]                             = kafkaBroker.CompressionType,
            ["compression.level"]                            = kafkaBroker.CompressionLevel.ToString(),
            ["linger.ms"]                                    = kafkaBroker.LingerMs.ToString(),
            ["queue.buffering.max.messages"]                 = kafkaBroker.QueueBufferingMaxMessages.ToString(),
            ["queue.buffering.max.kbytes"]                   = kafkaBroker.QueueBufferingMaxKbytes.ToString(),
            ["batch.size"]                                   = kafkaBroker.BatchSize.ToString(),
            ["acks"]                                         = kafkaBroker.Acks,
            ["max.in.flight.requests.per.connection"]        = kafkaBroker.MaxInFlight.ToString(),
            ["enable.idempotence"]                           = kafkaBroker.EnableIdempotence.ToString().ToLowerInvariant(),
            ["request.timeout.ms"]                           = kafkaBroker.RequestTimeoutMs.ToString(),
            ["message.max.bytes"]                            = kafkaBroker.MessageMaxBytes.ToString(),
            ["message.timeout.ms"]                           = kafkaBroker.MessageTimeoutMs.ToString(),
        };
        // client.id is set only when non-empty, so a blank ClientId leaves the key absent instead
        // of holding an empty string.
        if (!string.IsNullOrEmpty(kafkaBroker.ClientId))
        {
            properties["client.id"] = kafkaBroker.ClientId;
        }

        // Bootstrap servers are kept apart from the property dictionary, outside the keys an
        // override merge works on.
        var broker = new KafkaPublishingConfig(kafkaBroker.BootstrapServers, properties);

        var routes = design.Routes
            .Select(r => new KafkaRoute(r.Name, r.Topic, r.Partition))
            .ToList();

        var meta = design.TopicsMetaData
            .Select(m => new KafkaTopicMetaData(m.Topic, m.NumberOfPartitions, m.ReplicationFactor))
            .ToList();

        // An injected security config replaces the file's section entirely; the mapper may return
        // null for plain text with no other settings.
        var security = securityOverride ?? KafkaSecurityConfigMapper.Map(kafkaBroker.Security, secrets);

        return new RoutingConfiguration(new KafkaRoutingConfig(broker, routes, meta, design.DeadLetterTopic, security));
    }
}
