namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;

/// <summary>
/// Records nothing; stands in where no metrics are registered.
/// </summary>
public sealed class NullBroadcastMetrics : IBroadcastMetrics
{
    /// <summary>
    /// The one shared instance; the constructor is private, and a null metrics argument falls back
    /// to this.
    /// </summary>
    public static readonly NullBroadcastMetrics Instance = new();

    private NullBroadcastMetrics()
    {
    }

    public void IngestRecorded(string messageType) { }

    public void WalHeadAdvanced(long gsn) { }

    public void WalTailAdvanced(long gsn) { }

    public void ActiveSessionsChanged(int count) { }

    public void Forwarded(string target, double latencySeconds) { }

    public void CursorAdvanced(string target, long gsn) { }

    public void TargetUp(string target, bool up) { }

    public void Reconnected(string target) { }

    public void ReplayRecorded(string target, long count) { }

    public void OffloadSessionsActiveChanged(int count) { }

    public void OffloadDropped(string target) { }
}
