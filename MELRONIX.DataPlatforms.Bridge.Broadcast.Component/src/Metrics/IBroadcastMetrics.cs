namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;

/// <summary>
/// The relay's metrics: ingest and log span from the sequencer and compactor, sessions from the
/// control cache and the offload observer, and the per-target figures from the targets.
/// </summary>
public interface IBroadcastMetrics
{
    void IngestRecorded(string messageType);

    void WalHeadAdvanced(long gsn);

    void WalTailAdvanced(long gsn);

    void ActiveSessionsChanged(int count);

    void Forwarded(string target, double latencySeconds);

    void CursorAdvanced(string target, long gsn);

    void TargetUp(string target, bool up);

    void Reconnected(string target);

    void ReplayRecorded(string target, long count);

    void OffloadSessionsActiveChanged(int count);

    void OffloadDropped(string target);
}
