using Prometheus;

namespace MELRONIX.DataPlatforms.Secu4.Routing.PrometheusMetrics
{
    /// <summary>
    /// Prometheus metric providers for se_ro.
    /// </summary>
    public static class RouterMetricProviders
    {
        /// <summary>
        /// Label names are fixed when the gauges register on first use of this class.
        /// RouterStatisticsCollector passes label values by position in the order of these arrays,
        /// so reordering an array without its WithLabels calls silently swaps values. Client values
        /// come from "client_id", else "name", else "unknown".
        /// </summary>
        private const string ClientIdLabel = "client_id";
        /// <summary>
        /// Role values are the report's "type" field or "unknown". The *_total metrics are gauges
        /// because the collector sets the absolute running totals the client reports, while
        /// prometheus-net counters only add increments.
        /// </summary>
        private const string RoleLabel = "role";
        /// <summary>
        /// Broker values are each broker's "name" field, else its key in "brokers". Entries with a
        /// negative nodeid get no series.
        /// </summary>
        private const string BrokerLabel = "broker";
        /// <summary>
        /// Every distinct label combination becomes a separate series that keeps its last value
        /// until removed. Brokers, topics or partitions that stop appearing in reports therefore
        /// stay exported.
        /// </summary>
        private const string TopicLabel = "topic";
        /// <summary>
        /// Partition values are the keys as text, such as "0" or "12". The "-1" key is skipped, and
        /// ConsumerLag only gets series for the "consumer" role with a non-negative lag.
        /// </summary>
        private const string PartitionLabel = "partition";

        #region Client-level (taken from the top level of the statistics JSON document)

        /// <summary>
        /// Current number of messages in the Kafka client's internal queues.
        /// </summary>
        public static Gauge MessageCount { get; } = Metrics.CreateGauge(
            "router_librdkafka_msg_cnt",
            "Current number of messages in the Kafka client's internal queues (producer: not yet sent; consumer: fetched not yet read).",
            new[] { ClientIdLabel, RoleLabel });

        /// <summary>
        /// Current total size (in bytes) of messages in the Kafka client's internal queues.
        /// </summary>
        public static Gauge MessageSizeBytes { get; } = Metrics.CreateGauge(
            "router_librdkafka_msg_size_bytes",
            "Current total bytes of messages in the Kafka client's internal queues.",
            new[] { ClientIdLabel, RoleLabel });

        /// <summary>
        /// Number of operations waiting in librdkafka's main reply queue.
        /// </summary>
        public static Gauge ReplyQueue { get; } = Metrics.CreateGauge(
            "router_librdkafka_replyq",
            "Number of operations waiting in librdkafka's main reply queue.",
            new[] { ClientIdLabel, RoleLabel });

        /// <summary>
        /// Total number of messages transmitted to brokers (cumulative, as reported by librdkafka).
        /// </summary>
        public static Gauge TransmittedMessages { get; } = Metrics.CreateGauge(
            "router_librdkafka_txmsgs_total",
            "Total messages transmitted to brokers (cumulative, reported by librdkafka).",
            new[] { ClientIdLabel, RoleLabel });

        /// <summary>
        /// Total number of messages received from brokers (cumulative, as reported by librdkafka).
        /// </summary>
        public static Gauge ReceivedMessages { get; } = Metrics.CreateGauge(
            "router_librdkafka_rxmsgs_total",
            "Total messages received from brokers (cumulative, reported by librdkafka).",
            new[] { ClientIdLabel, RoleLabel });

        /// <summary>
        /// Total size (in bytes) of messages transmitted to brokers (cumulative, as reported by librdkafka).
        /// </summary>
        public static Gauge TransmittedBytes { get; } = Metrics.CreateGauge(
            "router_librdkafka_tx_bytes_total",
            "Total message bytes transmitted to brokers (cumulative, reported by librdkafka).",
            new[] { ClientIdLabel, RoleLabel });

        /// <summary>
        /// Total size (in bytes) of messages received from brokers (cumulative, as reported by librdkafka).
        /// </summary>
        public static Gauge ReceivedBytes { get; } = Metrics.CreateGauge(
            "router_librdkafka_rx_bytes_total",
            "Total message bytes received from brokers (cumulative, reported by librdkafka).",
            new[] { ClientIdLabel, RoleLabel });

        #endregion

        #region Broker-level

        /// <summary>
        /// Number of messages waiting in the broker's outbound buffer (not yet sent).
        /// </summary>
        public static Gauge BrokerOutboundMessages { get; } = Metrics.CreateGauge(
            "router_librdkafka_broker_outbuf_msgs",
            "Messages waiting in the broker's outbound queue (not yet sent).",
            new[] { ClientIdLabel, BrokerLabel });

        /// <summary>
        /// Number of messages sent to the broker and awaiting a response.
        /// </summary>
        public static Gauge BrokerWaitingResponseMessages { get; } = Metrics.CreateGauge(
            "router_librdkafka_broker_waitresp_msgs",
            "Messages in-flight to the broker awaiting a response.",
            new[] { ClientIdLabel, BrokerLabel });

        /// <summary>
        /// Average broker round-trip time (microseconds) over the last stats window.
        /// </summary>
        public static Gauge BrokerRoundTripTimeAvgMicroseconds { get; } = Metrics.CreateGauge(
            "router_librdkafka_broker_rtt_avg_microseconds",
            "Average broker round-trip time over the last stats window (microseconds).",
            new[] { ClientIdLabel, BrokerLabel });

        /// <summary>
        /// Average time (microseconds) produced messages spent in the producer's internal queue
        /// before being handed to librdkafka, over the last stats window.
        /// </summary>
        public static Gauge BrokerInternalLatencyAvgMicroseconds { get; } = Metrics.CreateGauge(
            "router_librdkafka_broker_int_latency_avg_microseconds",
            "Average time a produced message spent in the internal queue before transmission (microseconds).",
            new[] { ClientIdLabel, BrokerLabel });

        #endregion

        #region Topic/partition-level

        /// <summary>
        /// Number of messages waiting in the partition's local queue (e.g. awaiting batching for production).
        /// </summary>
        public static Gauge PartitionMessageQueue { get; } = Metrics.CreateGauge(
            "router_librdkafka_partition_msgq_cnt",
            "Messages awaiting production in the partition's local queue.",
            new[] { ClientIdLabel, TopicLabel, PartitionLabel });

        /// <summary>
        /// Number of messages in the partition's transmit queue (producer) .
        /// </summary>
        public static Gauge PartitionTransmitMessageQueue { get; } = Metrics.CreateGauge(
            "router_librdkafka_partition_xmit_msgq_cnt",
            "Messages ready for transmission in the partition's transmit queue.",
            new[] { ClientIdLabel, TopicLabel, PartitionLabel });

        /// <summary>
        /// Num of messages behind last consumed
        /// </summary>
        public static Gauge ConsumerLag { get; } = Metrics.CreateGauge(
            "router_consumer_lag",
            "Consumer lag (next offset to fetch minus last consumed offset) per topic/partition, reported by librdkafka.",
            new[] { ClientIdLabel, TopicLabel, PartitionLabel });

        #endregion
    }
}
