/*
 * Wraps another consuming configuration provider and lays the keys of a broker JSON file over each
 * listening config's Properties, passing the fixed excluded keys and the optional whitelist to
 * KafkaConfigOverrideResolver. Security is chosen in this order: an injected security provider,
 * then the file's "security" section unless the Security flag is excluded, then each config's own
 * security. The first Provide call reads the inner provider and the file, and later calls return
 * that cached result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;
using MELRONIX.DataPlatforms.Secu4.Routing.Shared.Abstractions;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

/// <summary>
/// Merges the non-excluded keys of a JSON file over the <c>Properties</c> of an
/// inner configuration's listening configs. The inner value is used as the base
/// (lower precedence); the excluded keys always come from it. Returns
/// KafkaConsumingConfigs where Properties reflect the merge.
/// </summary>
public class JsonKafkaConsumerBrokerOverrideProvider : IConsumingConfigurationProvider
{
    private readonly IConsumingConfigurationProvider _inner;
    private readonly string _brokerFilePath;
    /// <summary>
    /// Case-insensitive set that always holds bootstrap.servers, group.id and auto.offset.reset,
    /// plus the keys of any flags passed to the constructor.
    /// </summary>
    private readonly ISet<string> _excludedKeys;
    private readonly IReadOnlyList<KafkaConfigOverrideRule>? _whitelist;
    private readonly IKafkaSecurityConfigProvider? _securityConfigProvider;
    private readonly bool _excludeSecurity;
    private readonly ISecretResolver _secretResolver;

    /// <summary>
    /// Maps each field flag to its librdkafka key. Security has no entry here, so it is handled
    /// through _excludeSecurity instead of the key set.
    /// </summary>
    private static readonly IReadOnlyDictionary<ConsumerBrokerFields, string> FieldToKey =
        new Dictionary<ConsumerBrokerFields, string>
        {
            [ConsumerBrokerFields.ClientId] = "client.id",
            [ConsumerBrokerFields.EnableAutoCommit] = "enable.auto.commit",
            [ConsumerBrokerFields.AutoCommitIntervalMs] = "auto.commit.interval.ms",
            [ConsumerBrokerFields.HeartbeatIntervalMs] = "heartbeat.interval.ms",
            [ConsumerBrokerFields.SessionTimeoutMs] = "session.timeout.ms",
            [ConsumerBrokerFields.MaxPollIntervalMs] = "max.poll.interval.ms",
            [ConsumerBrokerFields.FetchMaxBytes] = "fetch.max.bytes",
            [ConsumerBrokerFields.MaxPartitionFetchBytes] = "max.partition.fetch.bytes",
            [ConsumerBrokerFields.FetchMinBytes] = "fetch.min.bytes",
            [ConsumerBrokerFields.FetchWaitMaxMs] = "fetch.wait.max.ms",
            [ConsumerBrokerFields.BrokerAddressTtl] = "broker.address.ttl",
            [ConsumerBrokerFields.QueuedMinMessages] = "queued.min.messages",
            [ConsumerBrokerFields.QueuedMaxMessagesKbytes] = "queued.max.messages.kbytes",
            [ConsumerBrokerFields.FetchErrorBackoffMs] = "fetch.error.backoff.ms",
            [ConsumerBrokerFields.ReconnectBackoffMs] = "reconnect.backoff.ms",
            [ConsumerBrokerFields.ReconnectBackoffMaxMs] = "reconnect.backoff.max.ms",
            [ConsumerBrokerFields.SocketTimeoutMs] = "socket.timeout.ms",
            [ConsumerBrokerFields.SocketKeepaliveEnable] = "socket.keepalive.enable",
            [ConsumerBrokerFields.TopicMetadataRefreshIntervalMs] = "topic.metadata.refresh.interval.ms",
            [ConsumerBrokerFields.MetadataMaxAgeMs] = "metadata.max.age.ms",
            [ConsumerBrokerFields.StatisticsIntervalMs] = "statistics.interval.ms"
        };

    public JsonKafkaConsumerBrokerOverrideProvider(
        IConsumingConfigurationProvider inner,
        string brokerFilePath = "kafka-consumer-broker.json",
        ConsumerBrokerFields excludeFields = ConsumerBrokerFields.None,
        IReadOnlyList<KafkaConfigOverrideRule>? whitelist = null,
        IKafkaSecurityConfigProvider? securityConfigProvider = null,
        ISecretResolver? secretResolver = null)
    {
        _inner = inner;
        _brokerFilePath = brokerFilePath;
        _excludedKeys = ToExcludedKeys(excludeFields);
        // Security is checked on its own because it has no key in FieldToKey and would otherwise
        // never be excluded.
        _excludeSecurity = (excludeFields & ConsumerBrokerFields.Security) != 0;
        _whitelist = whitelist;
        _securityConfigProvider = securityConfigProvider;
        _secretResolver = secretResolver ?? new EnvironmentVariableSecretResolver();
    }

    private static HashSet<string> ToExcludedKeys(ConsumerBrokerFields excludeFields)
    {
        // These three keys are excluded whatever the flags are. Because the comparer ignores case,
        // a file key such as "Group.Id" is excluded as well.
        var keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "bootstrap.servers",
            "group.id",
            "auto.offset.reset"
        };
        foreach (var (field, key) in FieldToKey)
        {
            // A bitwise test over the flags. For example, ClientId | SessionTimeoutMs adds
            // "client.id" and "session.timeout.ms", which gives five excluded keys in all.
            if ((excludeFields & field) != 0)
            {
                keys.Add(key);
            }
        }

        return keys;
    }

    /// <summary>
    /// Nothing clears this cache, so changes made to the inner provider or the file after the first
    /// call are never seen.
    /// </summary>
    private ConsumingConfiguration? _cached;
    public ConsumingConfiguration Provide()
    {
        if (_cached is not null)
        {
            return _cached;
        }
        var consumingConfiguration = _inner.Provide();
        var fileProperties = KafkaConfigJson.ReadRawProperties(_brokerFilePath);

        KafkaSecurityConfig? overrideSecurity;	
        if (_securityConfigProvider is not null)
        {
            overrideSecurity = _securityConfigProvider.Provide();
        }
        else if (!_excludeSecurity)
        {
            // Reads and parses the file a second time, only for its security section. The result
            // is null when that section is absent.
            overrideSecurity = ReadFileSecurity(_brokerFilePath, _secretResolver);
        }
        else
        {
            overrideSecurity = null;
        }

        var kafkaConsumingConfigs = consumingConfiguration.KafkaConsumingConfigs
            .Select(c =>
            {
                var merged = KafkaConfigOverrideResolver.Resolve(
                    c.KafkaListeningConfig.Properties, fileProperties, _excludedKeys, _whitelist);

                // A non-null override replaces security on every config. When it is null, each
                // config keeps its own security.
                var security = overrideSecurity ?? c.Security;

                // Routes and metadata are carried over unchanged; only the listening properties
                // and the security are replaced.
                return new KafkaConsumingConfig(
                    c.KafkaListeningConfig.WithProperties(merged),
                    c.KafkaRoutes,
                    c.RoutesMetaData,
                    security);
            })
            .ToList();

        _cached = new ConsumingConfiguration(kafkaConsumingConfigs);
        return _cached;
    }

    private static KafkaSecurityConfig? ReadFileSecurity(
        string path,
        ISecretResolver secrets)
    {
        // A missing file or invalid JSON makes this throw, and the exception escapes Provide.
        using var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(path));
        if (doc.RootElement.ValueKind != System.Text.Json.JsonValueKind.Object)
            return null;
        // TryGetProperty matches names case-sensitively, so only a lowercase "security" property
        // is found.
        if (!doc.RootElement.TryGetProperty("security", out var element))
            return null;
        var security = System.Text.Json.JsonSerializer.Deserialize<KafkaBrokerSecurityFileConfig>(
            element.GetRawText(), KafkaConfigJson.Options);
        // A JSON null under "security" deserializes to null and yields no override.
        return security is null
            ? null
            : KafkaSecurityConfigMapper.Map(security, secrets);
    }
}
