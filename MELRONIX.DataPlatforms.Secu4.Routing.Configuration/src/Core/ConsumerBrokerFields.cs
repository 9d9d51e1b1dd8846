/*
 * Flag set naming consumer settings, one bit per group, for choosing which groups a broker
 * override file may not change. Values combine with |, and the long base leaves room for more bits
 * than int.
 */
namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

/// <summary>
/// Groups of consumer broker settings that can be excluded from a broker override file.
/// </summary>
[Flags]
public enum ConsumerBrokerFields : long
{
    None = 0,
    BootstrapServers = 1L << 0,
    GroupId = 1L << 1,
    ClientId = 1L << 2,
    EnableAutoCommit = 1L << 3,
    AutoCommitIntervalMs = 1L << 4,
    HeartbeatIntervalMs = 1L << 5,
    SessionTimeoutMs = 1L << 6,
    MaxPollIntervalMs = 1L << 7,
    FetchMaxBytes = 1L << 8,
    MaxPartitionFetchBytes = 1L << 9,
    Security = 1L << 10,
    FetchMinBytes = 1L << 11,
    FetchWaitMaxMs = 1L << 12,
    BrokerAddressTtl = 1L << 13,
    QueuedMinMessages = 1L << 14,
    QueuedMaxMessagesKbytes = 1L << 15,
    FetchErrorBackoffMs = 1L << 16,
    ReconnectBackoffMs = 1L << 17,
    ReconnectBackoffMaxMs = 1L << 18,
    SocketTimeoutMs = 1L << 19,
    SocketKeepaliveEnable = 1L << 20,
    TopicMetadataRefreshIntervalMs = 1L << 21,
    MetadataMaxAgeMs = 1L << 22,
    StatisticsIntervalMs = 1L << 23,
    /// <summary>
    /// (1L &lt;&lt; 24) - 1 sets bits 0 to 23, which is exactly every flag above, so adding a flag
    /// means raising the shift.
    /// </summary>
    All = (1L << 24) - 1,
}
