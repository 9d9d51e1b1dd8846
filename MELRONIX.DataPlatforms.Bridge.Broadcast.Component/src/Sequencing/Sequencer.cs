using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Routing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Sequencing;

/// <summary>
/// One message at a time: the next GSN after the log's head, the record flushed to the log (a
/// control record also to the control log and the cache) before it is routed, so every target
/// sees the records in GSN order and none is routed that the log does not hold.
/// </summary>
public sealed class Sequencer : ISequencer
{
    private readonly object sync = new();
    private readonly IWriteAheadLog wal;
    private readonly IControlCache controlCache;
    private readonly IMessageRouter router;
    private readonly IControlWriteAheadLog controlWal;
    private readonly IBroadcastMetrics metrics;
    private long lastGsn;

    public Sequencer(IWriteAheadLog wal, IControlCache controlCache, IMessageRouter router, IControlWriteAheadLog controlWal, IBroadcastMetrics? metrics)
    {
        this.wal = wal;
        this.controlCache = controlCache;
        this.router = router;
        this.controlWal = controlWal;
        this.metrics = metrics ?? NullBroadcastMetrics.Instance;
        lastGsn = Math.Max(wal.HeadGsn, controlWal.HeadGsn);
        this.metrics.WalHeadAdvanced(lastGsn);
    }

    public long LastGsn
    {
        get { lock (sync) return lastGsn; }
    }

    public WalRecord Sequence(FeedMessageType type, string sessionKey, bool offload, byte[] payload)
    {
        lock (sync)
        {
            var record = new WalRecord(lastGsn + 1, type, sessionKey, offload, payload);
            wal.Append(record);
            wal.Flush();
            lastGsn = record.Gsn;
            if (record.IsControl)
            {
                controlWal.Append(record);
                controlWal.Flush();
                controlCache.Apply(record);
                metrics.ActiveSessionsChanged(controlCache.ActiveSessionCount);
            }

            metrics.IngestRecorded(type.ToString());
            metrics.WalHeadAdvanced(record.Gsn);
            router.Route(record);
            return record;
        }
    }
}
