namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Configs;

/// <summary>
/// The relay's configuration, bound from the program's configuration file.
/// </summary>
public sealed class BroadcastConfig
{
    /// <summary>
    /// The port the RemoteDataFeed listener takes the source's feed on.
    /// </summary>
    public int FeedPort { get; set; } = 5050;

    /// <summary>
    /// The port the Prometheus metrics are exposed on.
    /// </summary>
    public int MetricsPort { get; set; } = 9185;

    public WalConfig Wal { get; set; } = new();

    public TargetsConfig Targets { get; set; } = new();
}

public sealed class WalConfig
{
    public string Directory { get; set; } = "data/wal";

    public bool FsyncOnFlush { get; set; } = true;

    public long SegmentRollBytes { get; set; } = 64 * 1024 * 1024;

    public int OffsetFlushIntervalMs { get; set; } = 1000;

    public bool CompactionEnabled { get; set; } = true;

    public int CompactionIntervalMs { get; set; } = 60000;
}

/// <summary>
/// Abstract target types can't be bound from JSON, so each kind has its own typed list; All joins
/// them, each list in its configuration order.
/// </summary>
public sealed class TargetsConfig
{
    public List<BridgeDownstreamTargetConfig> Bridges { get; set; } = new();

    public List<BrokerDownstreamTargetConfig> Brokers { get; set; } = new();

    public IEnumerable<DownstreamTargetConfig> All => Bridges.Cast<DownstreamTargetConfig>().Concat(Brokers);
}
