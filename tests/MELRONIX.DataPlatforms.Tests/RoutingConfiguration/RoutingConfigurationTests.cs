using System.Text.Json;
using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;
using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

namespace MELRONIX.DataPlatforms.Tests.RoutingConfiguration;

public class RoutingConfigurationTests
{
    /// <summary>
    /// Reads the configs shipped into the test output folder.
    /// </summary>
    private static string Shipped(string name) => Path.Combine(AppContext.BaseDirectory, "configs", name);

    private static string WriteTemp(string json)
    {
        // A GUID in the name keeps parallel tests from sharing a file.
        var path = Path.Combine(Path.GetTempPath(), $"b14-{Guid.NewGuid():N}.json");
        File.WriteAllText(path, json);
        return path;
    }

    [Fact]
    public void Publisher_override_takes_whitelisted_keys_refuses_the_others_and_resolves_secrets()
    {
        // Only the user variable is set. The password placeholder names a variable left unset, and
        // it resolves to null.
        Environment.SetEnvironmentVariable("B14_TEST_KAFKA_USER", "router-user");
        var brokerFile = WriteTemp("""
            {
              "linger.ms": 7, "acks": "1", "retries": 5, "compression.type": "zstd", "bootstrap.servers": "elsewhere:9092",
              "security": { "protocol": "SASL_SSL", "saslMechanism": "scram-sha-512", "saslUsername": "${B14_TEST_KAFKA_USER}", "saslPassword": "${B14_TEST_UNSET_SECRET}" }
            }
            """);
        // Rules match without regard to case, so "LINGER.*" covers linger.ms. Allow = false
        // refuses acks even though the file sets it. Keys no rule matches, such as retries and
        // bootstrap.servers, are dropped.
        var whitelist = new List<KafkaConfigOverrideRule>
        {
            new() { Pattern = "acks", Allow = false },
            new() { Pattern = "LINGER.*" },
            new() { Pattern = "compression.*" },
        };

        var config = new JsonKafkaPublisherBrokerOverrideProvider(
            new JsonKafkaPublisherConfigurationProvider(Shipped("kafka-publisher.json")),
            brokerFile, PublisherBrokerFields.CompressionType, whitelist).Provide().KafkaRoutingConfig;

        var properties = config.KafkaPublishingConfig.Properties;
        Assert.Equal("7", properties["linger.ms"]);
        Assert.Equal("all", properties["acks"]);
        Assert.False(properties.ContainsKey("retries"));
        Assert.Equal("lz4", properties["compression.type"]);
        Assert.False(properties.ContainsKey("bootstrap.servers"));
        Assert.Equal("localhost:9092", config.KafkaPublishingConfig.BootstrapServers);
        Assert.Equal(["telemetry", "events"], config.KafkaRoutes.Select(r => r.Name));
        Assert.Equal(0, config.KafkaRoutes[1].Partition);
        Assert.Equal("secu4-dead-letter", config.DeadLetterTopic);
        Assert.Equal(KafkaSecurityProtocol.SaslSsl, config.Security!.Protocol);
        Assert.Equal(KafkaSaslMechanism.ScramSha512, config.Security.SaslMechanism);
        Assert.Equal("router-user", config.Security.SaslUsername);
        // An unresolved placeholder becomes null, not the literal text.
        Assert.Null(config.Security.SaslPassword);
    }

    [Fact]
    public void Consumer_configuration_gives_one_config_per_route_and_its_override_keeps_group_and_offsets()
    {
        // The file tries to change group and offset reset, which must not take effect. A key
        // starting with an underscore is skipped, and the number 1000 becomes the string "1000".
        var brokerFile = WriteTemp("""
            { "group.id": "other", "auto.offset.reset": "latest", "fetch.max.bytes": 1000, "_note": "skipped",
              "security": { "protocol": "Ssl", "sslCaLocation": "/etc/kafka/ca.pem" } }
            """);

        var configs = new JsonKafkaConsumerBrokerOverrideProvider(
            new JsonKafkaConsumerConfigurationProvider(Shipped("kafka-consumer.json")),
            brokerFile, ConsumerBrokerFields.None).Provide().KafkaConsumingConfigs;

        Assert.Equal(2, configs.Count);
        // Configs follow the order of routes in the shipped file.
        var (commands, replay) = (configs[0], configs[1]);
        Assert.Equal(AutoOffsetResetMode.Earliest, commands.KafkaListeningConfig.AutoOffsetReset);
        Assert.Equal(AutoOffsetResetMode.FromOffset, replay.KafkaListeningConfig.AutoOffsetReset);
        Assert.Equal(1000, replay.KafkaListeningConfig.FromOffset);
        Assert.Equal(0, replay.KafkaRoutes.Partition);
        Assert.Equal(1, commands.RoutesMetaData.NumberOfPartitions);
        Assert.Null(replay.RoutesMetaData.NumberOfPartitions);
        foreach (var config in configs)
        {
            var properties = config.KafkaListeningConfig.Properties;
            Assert.Equal("secu4-router", config.KafkaListeningConfig.GroupId);
            Assert.False(properties.ContainsKey("group.id"));
            Assert.False(properties.ContainsKey("auto.offset.reset"));
            Assert.False(properties.ContainsKey("_note"));
            Assert.Equal("1000", properties["fetch.max.bytes"]);
            Assert.Equal("secu4-router-consumer", properties["client.id"]);
            Assert.Equal(KafkaSecurityProtocol.Ssl, config.Security!.Protocol);
            Assert.Equal("/etc/kafka/ca.pem", config.Security.SslCaLocation);
        }
    }

    [Fact]
    public void Faulty_files_surface_as_errors()
    {
        // A trailing comma fails JSON parsing. A null document raises InvalidOperationException.
        // An unsupported security protocol raises NotImplementedException.
        Assert.ThrowsAny<JsonException>(() =>
            new JsonKafkaPublisherConfigurationProvider(WriteTemp("{ \"design\": {}, }")).Provide());
        Assert.Throws<InvalidOperationException>(() =>
            new JsonKafkaConsumerConfigurationProvider(WriteTemp("null")).Provide());
        Assert.Throws<NotImplementedException>(() =>
            new JsonKafkaPublisherConfigurationProvider(
                WriteTemp("""{ "kafkaBroker": { "security": { "protocol": "Kerberos" } } }""")).Provide());
    }
}
