using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Abstractions;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Listening;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component;

/// <summary>
/// Runs the relay: Start rehydrates the control cache, then starts the targets, the compactor and
/// the listener, so no feed is taken before the state it builds on is back; Stop stops them in
/// reverse and flushes both logs.
/// </summary>
public sealed class BroadcastService : IBroadcastService
{
    private readonly string name;
    private readonly ILogger logger;
    private readonly IBroadcastListenerServer listener;
    private readonly IReadOnlyList<IDownstreamTarget> targets;
    private readonly IWriteAheadLog wal;
    private readonly IWalCompactor compactor;
    private readonly IControlCacheRehydrator rehydrator;
    private readonly int feedPort;
    private readonly IControlWriteAheadLog controlWal;

    public BroadcastService(
        string name,
        ILogger logger,
        IBroadcastListenerServer listener,
        IReadOnlyList<IDownstreamTarget> targets,
        IWriteAheadLog wal,
        IWalCompactor compactor,
        IControlCacheRehydrator rehydrator,
        int feedPort,
        IControlWriteAheadLog controlWal)
    {
        this.name = name;
        this.logger = logger;
        this.listener = listener;
        this.targets = targets;
        this.wal = wal;
        this.compactor = compactor;
        this.rehydrator = rehydrator;
        this.feedPort = feedPort;
        this.controlWal = controlWal;
    }

    public void Start()
    {
        logger.Info($"{name} starting: log head GSN {wal.HeadGsn}, {targets.Count} target(s), feed port {feedPort}.");
        rehydrator.Rehydrate();
        foreach (var target in targets)
        {
            target.Start();
        }

        compactor.Start();
        // The listener starts last, so the first record it sequences finds the targets and the
        // compactor already running.
        listener.Start(feedPort);
        logger.Info($"{name} started.");
    }

    public void Stop()
    {
        logger.Info($"{name} stopping.");
        // The listener stops first, so no new record is sequenced while the targets are stopping.
        listener.Stop();
        compactor.Stop();
        foreach (var target in targets.Reverse())
        {
            target.Stop();
        }

        // Both logs are flushed once nothing writes to them any more, so the head GSN logged below
        // is the final one.
        wal.Flush();
        controlWal.Flush();
        logger.Info($"{name} stopped at log head GSN {wal.HeadGsn}.");
    }
}
