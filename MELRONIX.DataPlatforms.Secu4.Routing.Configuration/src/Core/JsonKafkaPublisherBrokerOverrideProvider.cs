/*
 * Layers a broker override JSON file over the routing configuration produced by another provider.
 * Provide asks the inner provider for its result and merges the file's top-level scalar properties
 * over the base publishing properties through KafkaConfigOverrideResolver. It then takes security
 * from the injected provider, or else the file's security object, or else the base, in that order.
 * Exclusions are fixed at construction: the flag groups become a case-insensitive key set that
 * always contains bootstrap.servers, and the Security flag becomes a separate switch. The merged
 * result is cached, so after the first successful call neither the file nor the inner provider is
 * read again.
 */
using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;
using MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions;
using System.Text.Json;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

/// <summary>
/// Decorates a base <see cref="IRoutingConfigurationProvider"/> (typically <see cref="JsonKafkaPublisherConfigurationProvider"/>) so that
/// Kafka properties and security settings in <c>kafka-publisher-broker.json</c> override the ones it provides.
/// <c>bootstrap.servers</c> and the field groups excluded by <c>excludeFields</c> are never taken from the broker file,
/// and the optional whitelist further gates which broker-file properties are honoured.
/// </summary>
public class JsonKafkaPublisherBrokerOverrideProvider : IRoutingConfigurationProvider
{
    // Kafka property name for each field group, used to build the set of excluded Kafka keys.
    private static readonly IReadOnlyDictionary<PublisherBrokerFields, string> FieldToKey =
        new Dictionary<PublisherBrokerFields, string>
        {
            [PublisherBrokerFields.ClientId]             = "client.id",
            [PublisherBrokerFields.CompressionType]      = "compression.type",
            [PublisherBrokerFields.CompressionLevel]     = "compression.level",
            [PublisherBrokerFields.LingerMs]             = "linger.ms",
            [PublisherBrokerFields.BatchSize]            = "batch.size",
            [PublisherBrokerFields.QueueBufferingMaxMessages] = "queue.buffering.max.messages",
            [PublisherBrokerFields.QueueBufferingMaxKbytes]   = "queue.buffering.max.kbytes",
            [PublisherBrokerFields.MessageMaxBytes]      = "message.max.bytes",
            [PublisherBrokerFields.MessageTimeoutMs]     = "message.timeout.ms",
            [PublisherBrokerFields.RequestTimeoutMs]     = "request.timeout.ms",
            [PublisherBrokerFields.Acks]                 = "acks",
            [PublisherBrokerFields.MaxInFlight]          = "max.in.flight.requests.per.connection",
            [PublisherBrokerFields.EnableIdempotence]    = "enable.idempotence",
            [PublisherBrokerFields.RetryBackoffMs]       = "retry.backoff.ms",
            [PublisherBrokerFields.RetryBackoffMaxMs]    = "retry.backoff.max.ms",
            [PublisherBrokerFields.MessageSendMaxRetries] = "message.send.max.retries",
            [PublisherBrokerFields.BrokerAddressTtl]                = "broker.address.ttl",
            [PublisherBrokerFields.ReconnectBackoffMs]              = "reconnect.backoff.ms",
            [PublisherBrokerFields.ReconnectBackoffMaxMs]           = "reconnect.backoff.max.ms",
            [PublisherBrokerFields.SocketTimeoutMs]                 = "socket.timeout.ms",
            [PublisherBrokerFields.SocketKeepaliveEnable]           = "socket.keepalive.enable",
            [PublisherBrokerFields.TopicMetadataRefreshIntervalMs]  = "topic.metadata.refresh.interval.ms",
            [PublisherBrokerFields.MetadataMaxAgeMs]                = "metadata.max.age.ms",
            [PublisherBrokerFields.StatisticsIntervalMs]            = "statistics.interval.ms",
        };

    private readonly IRoutingConfigurationProvider inner;
    private readonly string brokerFilePath;
    /// <summary>
    /// Kafka keys never copied from the file, compared case-insensitively; it holds
    /// bootstrap.servers plus one key per excluded flag that has a FieldToKey entry.
    /// </summary>
    private readonly ISet<string> excludedKeys;
    /// <summary>
    /// Security has no single Kafka key, so its flag is kept here instead of in excludedKeys; it
    /// only matters when no securityConfigProvider is given.
    /// </summary>
    private readonly bool excludeSecurity;
    /// <summary>
    /// Null or empty lets every non-excluded file property through; otherwise the first matching
    /// rule decides, and a key no rule matches keeps its base value.
    /// </summary>
    private readonly IReadOnlyList<KafkaConfigOverrideRule>? whitelist;
    private readonly IKafkaSecurityConfigProvider? securityConfigProvider;
    private readonly ISecretResolver secretResolver;
    /// <summary>
    /// Stays null until a Provide call completes, so an exception while reading leaves the next
    /// call to try again.
    /// </summary>
    private RoutingConfiguration? cached;

    public JsonKafkaPublisherBrokerOverrideProvider(IRoutingConfigurationProvider inner,
                                                    string brokerFilePath = "kafka-publisher-broker.json",
                                                    PublisherBrokerFields excludeFields = PublisherBrokerFields.None,
                                                    IReadOnlyList<KafkaConfigOverrideRule>? whitelist = null,
                                                    IKafkaSecurityConfigProvider? securityConfigProvider = null,
                                                    ISecretResolver? secretResolver = null)
    {
        this.inner = inner;
        this.brokerFilePath = brokerFilePath;
        // For example, excludeFields = LingerMs | Acks gives the set {bootstrap.servers,
        // linger.ms, acks}.
        this.excludedKeys = ToExcludedKeys(excludeFields);
        this.excludeSecurity = (excludeFields & PublisherBrokerFields.Security) != 0;
        this.whitelist = whitelist;
        this.securityConfigProvider = securityConfigProvider;
        // Falls back to EnvironmentVariableSecretResolver, which is used only for the file's
        // security section.
        this.secretResolver = secretResolver ?? new EnvironmentVariableSecretResolver();
    }

    public RoutingConfiguration Provide()
    {
        if (this.cached is not null)
        {
            return this.cached;
        }

        // Routes, topic metadata and dead-letter topic come from here and pass through unchanged;
        // the file can only change properties and security.
        var basePublishing = this.inner.Provide().KafkaRoutingConfig;

        var broker = basePublishing.KafkaPublishingConfig;

        // Read raw JSON file for all key-value pairs (including non-Kafka keys not in KafkaBrokerFileConfig)
        var fileProperties = KafkaConfigJson.ReadRawProperties(this.brokerFilePath);

        // Properties in the file override the base, except excluded keys.
        // The whitelist gates which broker-file properties are honoured at all.
        var resolvedProperties = KafkaConfigOverrideResolver.Resolve(
            broker.Properties, fileProperties, this.excludedKeys, this.whitelist);

        KafkaSecurityConfig? resolvedSecurity;
        // An injected provider wins even when the Security flag is excluded, so the flag only
        // switches between file and base security.
        if (this.securityConfigProvider is not null)
        {
            resolvedSecurity = this.securityConfigProvider.Provide();
        }
        else if (!this.excludeSecurity)
        {
            // ReadFileSecurity returns null when the file has no security object, or when that
            // object maps to plain text with nothing set, so ?? keeps the base security.
            resolvedSecurity = ReadFileSecurity(this.brokerFilePath, this.secretResolver) ?? basePublishing.Security;
        }
        else
        {
            resolvedSecurity = basePublishing.Security;
        }

        // Only Properties and Security differ from the base configuration; this is the value every
        // later call returns.
        this.cached = new RoutingConfiguration(new KafkaRoutingConfig(
            broker.WithProperties(resolvedProperties),
            basePublishing.KafkaRoutes,
            basePublishing.RoutesMetaData,
            basePublishing.DeadLetterTopic,
            resolvedSecurity));

        return this.cached;
    }

    private static KafkaSecurityConfig? ReadFileSecurity(string path, ISecretResolver secrets)
    {
        using var root = JsonDocument.Parse(File.ReadAllText(path));
        // A root that is not an object, such as an array, is treated like a missing security key
        // and yields null.
        if (root.RootElement.ValueKind != JsonValueKind.Object
            || !root.RootElement.TryGetProperty("security", out var securityEl))
        {
            return null;
        }

        var sec = JsonSerializer.Deserialize<KafkaBrokerSecurityFileConfig>(
            securityEl.GetRawText(), KafkaConfigJson.Options);

        // A JSON null under "security" deserialises to null and also falls back to base security.
        return sec is null ? null : KafkaSecurityConfigMapper.Map(sec, secrets);
    }

    /// <summary>
    /// Builds the excluded-key set from the flag groups; the comparer matches the case-insensitive
    /// dictionaries it is checked against.
    /// </summary>
    private static HashSet<string> ToExcludedKeys(PublisherBrokerFields excludeFields)
    {
        var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Added whatever the flags say, so the BootstrapServers flag has no effect of its own and
        // the base value always stands.
        set.Add("bootstrap.servers");

        // Flags without a FieldToKey entry, namely BootstrapServers and Security, add nothing in
        // this loop.
        foreach (var (flag, kafkaKey) in FieldToKey)
        {
            if ((excludeFields & flag) != 0)
            {
                set.Add(kafkaKey);
            }
        }

        return set;
    }
}
