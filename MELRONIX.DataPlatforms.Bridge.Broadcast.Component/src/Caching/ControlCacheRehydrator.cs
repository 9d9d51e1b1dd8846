using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;

public sealed class ControlCacheRehydrator : IControlCacheRehydrator
{
    private readonly IControlWriteAheadLog controlWal;
    private readonly IControlCache cache;
    private readonly ILogger logger;
    private readonly IBroadcastMetrics metrics;

    public ControlCacheRehydrator(IControlWriteAheadLog controlWal, IControlCache cache, ILogger logger, IBroadcastMetrics? metrics)
    {
        this.controlWal = controlWal;
        this.cache = cache;
        this.logger = logger;
        // Metrics are optional; the null instance lets the calls below stay unconditional.
        this.metrics = metrics ?? NullBroadcastMetrics.Instance;
    }

    public int Rehydrate()
    {
        var count = 0;
        // Records are applied in the order the log yields them, so the last one of each kind wins.
        foreach (var record in controlWal.ReadFrom(0))
        {
            cache.Apply(record);
            count++;
        }

        // Reported once, after the whole replay.
        metrics.ActiveSessionsChanged(cache.ActiveSessionCount);
        logger.Info($"Control cache rehydrated from {count} control record(s): {cache.ActiveSessionCount} open session(s).");
        return count;
    }
}
