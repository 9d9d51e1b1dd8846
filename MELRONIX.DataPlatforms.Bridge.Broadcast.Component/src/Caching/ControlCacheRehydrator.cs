using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;

public sealed class ControlCacheRehydrator : IControlCacheRehydrator
{
    private readonly IControlWriteAheadLog controlWal;
    private readonly IControlCache cache;
    private readonly ILogger logger;

    public ControlCacheRehydrator(IControlWriteAheadLog controlWal, IControlCache cache, ILogger logger)
    {
        this.controlWal = controlWal;
        this.cache = cache;
        this.logger = logger;
    }

    public int Rehydrate()
    {
        var count = 0;
        foreach (var record in controlWal.ReadFrom(0))
        {
            cache.Apply(record);
            count++;
        }

        logger.Info($"Control cache rehydrated from {count} control record(s): {cache.ActiveSessionCount} open session(s).");
        return count;
    }
}
