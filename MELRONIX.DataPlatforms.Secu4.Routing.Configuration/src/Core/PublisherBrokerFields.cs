/*
 * Flag set naming publisher settings, one bit each, that JsonKafkaPublisherBrokerOverrideProvider
 * turns into Kafka keys to keep out of the broker file override. Values combine with |.
 */
namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

/// <summary>
/// Groups of publisher broker settings that can be excluded from a broker override file.
/// </summary>
[Flags]
public enum PublisherBrokerFields : long
{
    None = 0,
    BootstrapServers = 1L << 0,
    ClientId = 1L << 1,
    CompressionType = 1L << 2,
    CompressionLevel = 1L << 3,
    LingerMs = 1L << 4,
    BatchSize = 1L << 5,
    QueueBufferingMaxMessages = 1L << 6,
    QueueBufferingMaxKbytes = 1L << 7,
    MessageMaxBytes = 1L << 8,
    MessageTimeoutMs = 1L << 9,
    RequestTimeoutMs = 1L << 10,
    Acks = 1L << 11,
    MaxInFlight = 1L << 12,
    EnableIdempotence = 1L << 13,
    /// <summary>
    /// Has no Kafka key of its own; the override provider reads it separately to skip the file's
    /// security section.
    /// </summary>
    Security = 1L << 14,
    RetryBackoffMs = 1L << 15,
    RetryBackoffMaxMs = 1L << 16,
    MessageSendMaxRetries = 1L << 17,
    BrokerAddressTtl = 1L << 18,
    ReconnectBackoffMs = 1L << 19,
    ReconnectBackoffMaxMs = 1L << 20,
    SocketTimeoutMs = 1L << 21,
    SocketKeepaliveEnable = 1L << 22,
    TopicMetadataRefreshIntervalMs = 1L << 23,
    MetadataMaxAgeMs = 1L << 24,
    StatisticsIntervalMs = 1L << 25,
    /// <summary>
    /// Bits 0 to 25 are set, which is 67108863 and covers every flag above.
    /// </summary>
    All = (1L << 26) - 1,
}
