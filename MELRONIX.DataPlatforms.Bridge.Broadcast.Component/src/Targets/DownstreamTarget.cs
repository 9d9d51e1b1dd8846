using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;

/// <summary>
/// What every target shares: its name and its cursor in the offset store. Forwarding (queue,
/// replay from the cursor, retry) is not written yet: records are left in the log, and the
/// cursor holds, so compaction keeps them for the target.
/// </summary>
public abstract class DownstreamTarget : IDownstreamTarget
{
    private readonly DownstreamTargetOptions options;

    protected DownstreamTarget(DownstreamTargetOptions options)
    {
        this.options = options;
    }

    public string Name => options.Name;

    public long CursorGsn => options.OffsetStore.Get(options.Name);

    public virtual void Start()
    {
        options.Logger.Warning($"Target {Name}: forwarding is not available yet; records stay in the log after GSN {CursorGsn}.");
    }

    public virtual void Stop()
    {
    }

    public virtual void Enqueue(WalRecord record)
    {
    }
}

public sealed class BridgeTarget : DownstreamTarget
{
    public BridgeTarget(BridgeTargetOptions options)
        : base(options)
    {
    }
}

public sealed class BrokerTarget : DownstreamTarget
{
    public BrokerTarget(BrokerTargetOptions options)
        : base(options)
    {
    }
}
