namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// Producer broker configuration read from JSON (librdkafka keys).
/// </summary>
public class KafkaProducerBrokerFileConfig
{
    public string BootstrapServers { get; set; } = "localhost:9092";

    /// <summary>
    /// librdkafka <c>client.id</c>; null → left to librdkafka ("rdkafka").
    /// </summary>
    public string? ClientId { get; set; }

    public string CompressionType { get; set; } = "none";

    /// <summary>
    /// -1 leaves the compression level to the codec default.
    /// </summary>
    public int CompressionLevel { get; set; } = -1;

    /// <summary>
    /// librdkafka <c>queue.buffering.max.messages</c>.
    /// </summary>
    public int QueueBufferingMaxMessages { get; set; }

    /// <summary>
    /// librdkafka <c>queue.buffering.max.kbytes</c>.
    /// </summary>
    public int QueueBufferingMaxKbytes { get; set; }

    public int LingerMs { get; set; } = 20;

    /// <summary>
    /// 4194304 = 4 MiB.
    /// </summary>
    public int BatchSize { get; set; } = 4194304;

    /// <summary>
    /// 1000000 bytes is decimal, not 1 MiB.
    /// </summary>
    public int MessageMaxBytes { get; set; } = 1000000;

    public int MessageTimeoutMs { get; set; } = 300000;

    public int RequestTimeoutMs { get; set; } = 30000;

    public string Acks { get; set; } = "all";

    /// <summary>
    /// librdkafka <c>enable.idempotence</c>.
    /// </summary>
    public bool EnableIdempotence { get; set; }

    /// <summary>
    /// librdkafka <c>transactional.id</c>.
    /// </summary>
    public string? TransactionalId { get; set; }

    /// <summary>
    /// High in-flight values combined with retries can reorder messages unless idempotence is
    /// enabled.
    /// </summary>
    public int MaxInFlight { get; set; } = 1000000;

    public int RetryBackoffMs { get; set; } = 100;

    public int RetryBackoffMaxMs { get; set; } = 1000;

    /// <summary>
    /// 2147483647 is int.MaxValue, so retries are bounded in practice by MessageTimeoutMs.
    /// </summary>
    public int MessageSendMaxRetries { get; set; } = 2147483647;

    public int BrokerAddressTtl { get; set; } = 1000;

    public int ReconnectBackoffMs { get; set; } = 100;

    public int ReconnectBackoffMaxMs { get; set; } = 10000;

    public int SocketTimeoutMs { get; set; } = 60000;

    public bool SocketKeepaliveEnable { get; set; }

    public int TopicMetadataRefreshIntervalMs { get; set; } = 300000;

    public int MetadataMaxAgeMs { get; set; } = 900000;

    /// <summary>0 = statistics disabled (librdkafka convention).</summary>
    public int StatisticsIntervalMs { get; set; }

    /// <summary>
    /// Broker wire-security configuration (protocol + SASL/SSL). Defaults to
    /// <c>Plaintext</c> - an absent <c>Security</c> section leaves the
    /// connection unsecured.
    /// </summary>
    public KafkaBrokerSecurityFileConfig Security { get; set; } = new();
}
