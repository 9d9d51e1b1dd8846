/*
 * Declares the shared prometheus-net counters, registered once in the default registry when the
 * class is first used. Each is labelled by name and type, and updaters take per-connector children
 * via WithLabels, whose two values must match these label names in order.
 */
using Prometheus;

namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public class MetricProviders
    {
        /// <summary>
        /// Received counters are fed by ConnectorListenerMetricUpdater; the byte counter only for
        /// byte-array payloads.
        /// </summary>
        public static readonly Counter ConnectorTotalNumberOfMessagesReceived = global::Prometheus.Metrics.CreateCounter("connector_total_message_received",
            "total number of messages received by connector receiver", new[] { "name", "type"});
        
        public static readonly Counter ConnectorTotalBytesReceived = global::Prometheus.Metrics.CreateCounter("connector_total_received_bytes", "total bytes received by connector receiver", new[] { "name", "type" });
        
        /// <summary>
        /// Published counters are fed by ConnectorPublisherMetricUpdater, with bytes only for byte
        /// arrays.
        /// </summary>
        public static readonly Counter ConnectorTotalNumberOfMessagesPublished =  global::Prometheus.Metrics.CreateCounter("connector_total_message_published",
            "total number of messages published by connector publisher", new[] { "name", "type" });
        
        public static readonly Counter ConnectorTotalBytesPublished = global::Prometheus.Metrics.CreateCounter("connector_total_published_bytes", "total bytes published by connector publisher", new[] { "name", "type" });
        
        /// <summary>
        /// The delivery pair is filled together by DeliveryMetricUpdater, with type taken from
        /// typeof(T).Name.
        /// </summary>
        public static readonly Counter ConnectorTotalNumberOfSuccessfulDeliveredMessage =  global::Prometheus.Metrics.CreateCounter("successful_delivered_message",
            "total number of messages delivered to subscriber", new[] { "name", "type" });
        
        public static readonly Counter ConnectorTotalNumberOfUnsuccessfulDeliveredMessage = global::Prometheus.Metrics.CreateCounter("unsuccessful_delivered_message",
            "total number of messages delivered to subscriber", new[] { "name", "type" });
        
        public static readonly Counter ConnectorTotalNumberOfUnsuccessfulPublishMessage =  global::Prometheus.Metrics.CreateCounter("unsuccessful_publish_message",
            "total number of messages delivered to subscriber", new[] { "name", "type" });
    }
}
