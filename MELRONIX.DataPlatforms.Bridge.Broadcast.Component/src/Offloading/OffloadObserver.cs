using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Offloading;

public interface IOffloadObserver
{
    int ActiveCount { get; }

    /// <summary>
    /// Takes a telemetry message's coverage cursor and returns whether its session is in the
    /// offload phase.
    /// </summary>
    bool Observe(string sessionKey, ulong coverageCursorNs);

    void SessionClosed(string sessionKey);
}

/// <summary>
/// A session is in its offload (bulk historical upload) phase while its telemetry carries a
/// coverage cursor; a message without one, or the session's close, ends the phase.
/// </summary>
public sealed class OffloadObserver : IOffloadObserver
{
    private readonly object sync = new();
    private readonly HashSet<string> offloading = new();
    private readonly ILogger logger;
    private readonly IBroadcastMetrics metrics;

    public OffloadObserver(ILogger logger, IBroadcastMetrics? metrics)
    {
        this.logger = logger;
        this.metrics = metrics ?? NullBroadcastMetrics.Instance;
    }

    public int ActiveCount
    {
        get { lock (sync) return offloading.Count; }
    }

    public bool Observe(string sessionKey, ulong coverageCursorNs)
    {
        lock (sync)
        {
            var offload = coverageCursorNs != 0;
            if (offload ? offloading.Add(sessionKey) : offloading.Remove(sessionKey))
            {
                logger.Info($"Session {sessionKey} {(offload ? "entered" : "left")} its offload phase.");
                metrics.OffloadSessionsActiveChanged(offloading.Count);
            }

            return offload;
        }
    }

    public void SessionClosed(string sessionKey) => Observe(sessionKey, 0);
}
