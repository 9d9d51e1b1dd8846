using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Sequencing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

public interface IWalCompactor
{
    void Start();

    void Stop();

    /// <summary>
    /// Drops what is no longer needed now; returns the number of segments dropped.
    /// </summary>
    int Compact();
}

public interface IDelayProvider
{
    Task Delay(TimeSpan delay, CancellationToken cancellationToken);
}

public sealed class TaskDelayProvider : IDelayProvider
{
    public Task Delay(TimeSpan delay, CancellationToken cancellationToken) => Task.Delay(delay, cancellationToken);
}

/// <summary>
/// Used when compaction is off: the logs keep everything.
/// </summary>
public sealed class NullWalCompactor : IWalCompactor
{
    public void Start() { }

    public void Stop() { }

    public int Compact() => 0;
}

/// <summary>
/// Every interval, drops the data log's segments below the lowest target cursor (with no targets,
/// below the last GSN), and the control log's segments below the oldest record the control cache
/// still holds.
/// </summary>
public sealed class WalCompactor : IWalCompactor
{
    private readonly IWriteAheadLog wal;
    private readonly ISequencer sequencer;
    private readonly IReadOnlyList<IDownstreamTarget> targets;
    private readonly IControlCache controlCache;
    private readonly TimeSpan interval;
    private readonly IDelayProvider delayProvider;
    private readonly ILogger logger;
    private readonly IBroadcastMetrics metrics;
    private readonly IControlWriteAheadLog controlWal;
    private CancellationTokenSource? cancellation;
    private Task? loop;

    public WalCompactor(
        IWriteAheadLog wal,
        ISequencer sequencer,
        IReadOnlyList<IDownstreamTarget> targets,
        IControlCache controlCache,
        TimeSpan interval,
        IDelayProvider delayProvider,
        ILogger logger,
        IBroadcastMetrics? metrics,
        IControlWriteAheadLog controlWal)
    {
        this.wal = wal;
        this.sequencer = sequencer;
        this.targets = targets;
        this.controlCache = controlCache;
        this.interval = interval;
        this.delayProvider = delayProvider;
        this.logger = logger;
        this.metrics = metrics ?? NullBroadcastMetrics.Instance;
        this.controlWal = controlWal;
    }

    public void Start()
    {
        cancellation = new CancellationTokenSource();
        var token = cancellation.Token;
        loop = Task.Run(async () =>
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // The wait comes before each pass, so no compaction runs at Start. The first
                    // one runs one interval later.
                    await delayProvider.Delay(interval, token);
                    Compact();
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exception)
                {
                    // A failed pass is only logged. The loop goes on and tries again after the
                    // next interval.
                    logger.Error($"Write-ahead log compaction failed: {exception.Message}");
                }
            }
        });
    }

    public void Stop()
    {
        cancellation?.Cancel();
        // This blocks the caller until a pass in progress has finished. Before Start, Stop does
        // nothing.
        loop?.Wait();
        cancellation?.Dispose();
        cancellation = null;
    }

    public int Compact()
    {
        var lastGsn = sequencer.LastGsn;
        // passed is the highest GSN every target has taken, capped at the last GSN issued. For
        // example, with LastGsn 100 and cursors 40 and 70, passed is 40. With no targets,
        // everything up to LastGsn counts as passed.
        var passed = targets.Count == 0 ? lastGsn : Math.Min(lastGsn, targets.Min(target => target.CursorGsn));
        // Segments are dropped only below passed + 1, so every record after passed is kept for the
        // slowest target.
        var dropped = wal.TruncateBefore(passed + 1);
        // This reports the data log's tail after its truncation. Control log truncation does not
        // affect it.
        metrics.WalTailAdvanced(wal.TailGsn);
        // The cap at lastGsn + 1 means the control log is never asked to drop past the last issued
        // GSN, whatever LowestGsn reports.
        dropped += controlWal.TruncateBefore(Math.Min(controlCache.LowestGsn, lastGsn + 1));
        return dropped;
    }
}
