/*
 * Reads the consumer JSON file once and maps it to a ConsumingConfiguration with one
 * KafkaConsumingConfig per route, then caches the result. All routes share the same broker
 * settings and security object. An injected security provider takes precedence over the file's
 * Security section, whose secrets go through the secret resolver. Each route gets its own offset
 * mode and topic metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;
using MELRONIX.DataPlatforms.Secu4.Routing.Shared.Abstractions;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

/// <summary>
/// Reads a Kafka consumer configuration JSON file (<c>kafka-consumer.json</c>)
/// and builds a <see cref="ConsumingConfiguration"/>, one consuming config per
/// route. The result is cached after the first call.
/// </summary>
public class JsonKafkaConsumerConfigurationProvider : IConsumingConfigurationProvider
{
    private readonly string _filePath;
    private readonly ISecretResolver _secretResolver;
    private readonly IKafkaSecurityConfigProvider? _securityOverride;

    public JsonKafkaConsumerConfigurationProvider(
        string filePath = "kafka-consumer.json",
        ISecretResolver? secretResolver = null,
        IKafkaSecurityConfigProvider? securityConfigProvider = null)
    {
        _filePath = filePath;
        _secretResolver = secretResolver ?? new EnvironmentVariableSecretResolver();
        _securityOverride = securityConfigProvider;
    }

    private ConsumingConfiguration? _cached;

    public ConsumingConfiguration Provide()
    {
        if (_cached is not null)
        {
            return _cached;
        }
        var fileConfig = KafkaConfigJson.ReadFile<KafkaConsumerFileConfig>(_filePath);
        // The security provider is called only on the first Provide, because later calls return
        // the cache.
        _cached = Map(fileConfig, _secretResolver, overrideSecurity: _securityOverride?.Provide());
        return _cached;
    }

    private static ConsumingConfiguration Map(
        KafkaConsumerFileConfig fc, ISecretResolver secrets, KafkaSecurityConfig? overrideSecurity)
    {
        var broker = fc.KafkaBroker;
        var design = fc.Design;
        // Because ?? short-circuits, the file's Security section is not mapped at all when an
        // override exists.
        var security = overrideSecurity ?? KafkaSecurityConfigMapper.Map(broker.Security, secrets);

        var kafkaConsumingConfigs = design.Routes.Select(route =>
        {
            // The value is lowercased before matching, so "Earliest" and "FromOffset" both match.
            // Any other text, including a misspelling, falls back to Latest.
            var autoOffsetReset = route.AutoOffsetReset.ToLowerInvariant() switch
            {
                "earliest" => AutoOffsetResetMode.Earliest,
                "fromoffset" or "from_offset" => AutoOffsetResetMode.FromOffset,
                _ => AutoOffsetResetMode.Latest
            };

            // Only these seven keys are filled from the file; the other broker fields, such as
            // FetchMinBytes, are not added here. Booleans are lowercased, so True becomes "true".
            var properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["enable.auto.commit"] = broker.EnableAutoCommit.ToString().ToLowerInvariant(),
                ["auto.commit.interval.ms"] = broker.AutoCommitIntervalMs.ToString(),
                ["session.timeout.ms"] = broker.SessionTimeoutMs.ToString(),
                ["max.poll.interval.ms"] = broker.MaxPollIntervalMs.ToString(),
                ["heartbeat.interval.ms"] = broker.HeartbeatIntervalMs.ToString(),
                ["fetch.max.bytes"] = broker.FetchMaxBytes.ToString(),
                ["max.partition.fetch.bytes"] = broker.MaxPartitionFetchBytes.ToString(),
            };
            // A null or empty ClientId leaves client.id out of the properties.
            if (!string.IsNullOrEmpty(broker.ClientId))
            {
                properties["client.id"] = broker.ClientId;
            }

            var listeningConfig = new KafkaListeningConfig(
                bootstrapServers: broker.BootstrapServers,
                groupId: broker.GroupId,
                autoOffsetReset: autoOffsetReset,
                fromOffset: route.FromOffset,
                properties: properties);

            var kafkaRoute = new KafkaRoute(route.Name, route.Topic, route.Partition);
            // The first case-insensitive topic match wins when there are duplicates. With no
            // match, the metadata carries only the topic name.
            var meta = design.TopicsMetaData.FirstOrDefault(
                m => m.Topic.Equals(route.Topic, StringComparison.OrdinalIgnoreCase));

            var topicMetaData = meta != null
                ? new KafkaTopicMetaData(meta.Topic, meta.NumberOfPartitions, meta.ReplicationFactor)
                : new KafkaTopicMetaData(route.Topic);

            return new KafkaConsumingConfig(listeningConfig, kafkaRoute, topicMetaData, security);
        }).ToList();

        return new ConsumingConfiguration(kafkaConsumingConfigs);
    }
}
