/*
 * Maps the broadcast component's metric callbacks onto the shared collectors. Methods keep no
 * state of their own, so every instance writes the same series. Gauge callbacks overwrite the last
 * value, while counter callbacks add to the running total.
 */
namespace MELRONIX.DataPlatforms.Bridge.Broadcast.PrometheusMetrics
{
    using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Metrics;

    /// <summary>
    /// Prometheus-exporting implementation of <see cref="IBroadcastMetrics"/>.
    ///
    /// All collectors are process-global, shared through <see cref="MetricsProvider"/>.
    /// </summary>
    public sealed class PrometheusBroadcastMetrics : IBroadcastMetrics
    {
        public void IngestRecorded(string messageType) => MetricsProvider.IngestTotal.WithLabels(messageType).Inc();

        public void WalHeadAdvanced(long gsn) => MetricsProvider.WalHeadGsn.Set(gsn);

        public void WalTailAdvanced(long gsn) => MetricsProvider.WalTailGsn.Set(gsn);

        public void ActiveSessionsChanged(int count) => MetricsProvider.ActiveSessions.Set(count);

        /// <summary>
        /// Both collectors get the same target label. In the code here the forwarded count
        /// therefore matches the histogram's observation count for each target.
        /// </summary>
        public void Forwarded(string target, double latencySeconds)
        {
            MetricsProvider.ForwardedTotal.WithLabels(target).Inc();
            MetricsProvider.SendLatencySeconds.WithLabels(target).Observe(latencySeconds);
        }

        public void CursorAdvanced(string target, long gsn) => MetricsProvider.CursorGsn.WithLabels(target).Set(gsn);

        /// <summary>
        /// The boolean becomes 1 or 0 because a gauge stores only numbers.
        /// </summary>
        public void TargetUp(string target, bool up) => MetricsProvider.TargetUp.WithLabels(target).Set(up ? 1 : 0);

        public void Reconnected(string target) => MetricsProvider.ReconnectTotal.WithLabels(target).Inc();

        /// <summary>
        /// Adds the whole batch in one step: replaying 250 records raises the target's total by
        /// 250.
        /// </summary>
        public void ReplayRecorded(string target, long count) => MetricsProvider.ReplayRecordsTotal.WithLabels(target).Inc(count);

        public void OffloadSessionsActiveChanged(int count) => MetricsProvider.OffloadSessionsActive.Set(count);

        public void OffloadDropped(string target) => MetricsProvider.OffloadDroppedTotal.WithLabels(target).Inc();
    }
}
