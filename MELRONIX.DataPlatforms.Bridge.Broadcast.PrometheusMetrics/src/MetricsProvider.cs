/*
 * Declares the Prometheus collectors for the broadcast bridge as static fields. Static
 * initialisers create each one once per process through the library's static Metrics factory.
 * Counters track totals for ingest, forwarding, reconnects, replay and offload drops. Gauges hold
 * current positions and counts, and a histogram records forwarding latency. Most collectors carry
 * exactly one label, so callers must supply exactly one label value through WithLabels. The
 * unlabelled gauges are set directly.
 */
namespace MELRONIX.DataPlatforms.Bridge.Broadcast.PrometheusMetrics
{
    using Prometheus;

    internal static class MetricsProvider
    {
        /// <summary>
        /// Shared label name for every per-target collector, so one target's series can be joined
        /// across metrics by the same key.
        /// </summary>
        private const string TargetLabel = "target";
        private const string TypeLabel = "type";

        /// <summary>
        /// Every distinct message type passed as the label value opens its own time series.
        /// </summary>
        public static readonly Counter IngestTotal = Metrics.CreateCounter(
            "broadcast_ingest_total",
            "Total number of messages received from the source and sequenced.",
            new[] { TypeLabel });

        /// <summary>
        /// Together with the tail gauge this bounds the retained log: head 1500 and tail 1000 mean
        /// sequence numbers 1000 through 1500 remain.
        /// </summary>
        public static readonly Gauge WalHeadGsn = Metrics.CreateGauge(
            "broadcast_wal_head_gsn",
            "Highest global sequence number written to the write-ahead log.");

        public static readonly Gauge WalTailGsn = Metrics.CreateGauge(
            "broadcast_wal_tail_gsn",
            "Lowest global sequence number retained in the write-ahead log after compaction.");

        public static readonly Gauge ActiveSessions = Metrics.CreateGauge(
            "broadcast_active_sessions",
            "Number of currently active sessions.");

        public static readonly Counter ForwardedTotal = Metrics.CreateCounter(
            "broadcast_forwarded_total",
            "Total number of messages forwarded to a target.",
            new[] { TargetLabel });

        /// <summary>
        /// The configuration sets only label names, so the library's default buckets apply.
        /// </summary>
        public static readonly Histogram SendLatencySeconds = Metrics.CreateHistogram(
            "broadcast_send_latency_seconds",
            "Latency of forwarding a message to a target.",
            new HistogramConfiguration
            {
                LabelNames = new[] { TargetLabel },
            });

        /// <summary>
        /// Compared with the head gauge it shows a target's lag: head 1500 and cursor 1480 leave 20
        /// messages unsent.
        /// </summary>
        public static readonly Gauge CursorGsn = Metrics.CreateGauge(
            "broadcast_cursor_gsn",
            "Highest global sequence number acknowledged-as-sent to a target.",
            new[] { TargetLabel });

        /// <summary>
        /// Holds only 0 or 1 per target rather than accumulating.
        /// </summary>
        public static readonly Gauge TargetUp = Metrics.CreateGauge(
            "broadcast_target_up",
            "Whether a target is currently connected and healthy (1) or not (0).",
            new[] { TargetLabel });

        public static readonly Counter ReconnectTotal = Metrics.CreateCounter(
            "broadcast_reconnect_total",
            "Total number of times a target re-established its connection.",
            new[] { TargetLabel });

        public static readonly Counter ReplayRecordsTotal = Metrics.CreateCounter(
            "broadcast_replay_records_total",
            "Total number of records replayed to targets during recovery.",
            new[] { TargetLabel });

        public static readonly Gauge OffloadSessionsActive = Metrics.CreateGauge(
            "broadcast_offload_sessions_active",
            "Number of sessions currently in their offload (bulk historical upload) phase.");

        public static readonly Counter OffloadDroppedTotal = Metrics.CreateCounter(
            "broadcast_offload_dropped_total",
            "Total number of offload records dropped (not forwarded) per target.",
            new[] { TargetLabel });
    }
}
