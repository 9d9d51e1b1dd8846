namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// Consumer broker configuration read from JSON (librdkafka keys).
/// </summary>
public class KafkaConsumerBrokerFileConfig
{
    public string BootstrapServers { get; set; } = "localhost:9092";

    /// <summary>
    /// librdkafka <c>group.id</c>; defaults to a unique, newly generated id.
    /// </summary>
    public string GroupId { get; set; } = System.Guid.NewGuid().ToString();

    /// <summary>
    /// librdkafka <c>client.id</c>; null → left to librdkafka ("rdkafka").
    /// </summary>
    public string? ClientId { get; set; }

    public bool EnableAutoCommit { get; set; } = true;

    public int AutoCommitIntervalMs { get; set; } = 5000;

    public int HeartbeatIntervalMs { get; set; } = 3000;

    public int SessionTimeoutMs { get; set; } = 30000;

    public int MaxPollIntervalMs { get; set; } = 300000;

    /// <summary>
    /// 52428800 = 50 × 1024 × 1024, i.e. 50 MiB per fetch.
    /// </summary>
    public int FetchMaxBytes { get; set; } = 52428800;

    /// <summary>
    /// 1048576 = 1 MiB per partition, which stays below FetchMaxBytes.
    /// </summary>
    public int MaxPartitionFetchBytes { get; set; } = 1048576;

    public int FetchMinBytes { get; set; } = 1;

    public int FetchWaitMaxMs { get; set; } = 500;

    public int BrokerAddressTtl { get; set; } = 1000;

    public int QueuedMinMessages { get; set; } = 100000;

    public int QueuedMaxMessagesKbytes { get; set; } = 65536;

    public int FetchErrorBackoffMs { get; set; } = 500;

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
