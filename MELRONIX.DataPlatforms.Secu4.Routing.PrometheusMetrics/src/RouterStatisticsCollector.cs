/*
 * Parses one librdkafka statistics JSON document and writes its values into the shared static
 * gauges in RouterMetricProviders. Handle reads the client-level counters from the root object,
 * then passes the root to UpdateBrokers and UpdateTopicsAndPartitions, which walk the nested
 * broker and topic objects. UpdateTopicsAndPartitions hands each topic's partitions to
 * UpdatePartitions. Every gauge is labelled with the client id, plus the role, broker name or
 * topic and partition. Fields that are missing or not numbers become 0 through GetDouble instead
 * of being skipped.
 */
using System;
using System.Text.Json;

namespace MELRONIX.DataPlatforms.Secu4.Routing.PrometheusMetrics
{
    /// <summary>
    /// Parses librdkafka statistics JSON and updates the se_ro Prometheus gauges.
    /// See the librdkafka statistics documentation for the schema.
    /// </summary>
    public static class RouterStatisticsCollector
    {
        /// <summary>
        /// Handles a single librdkafka statistics JSON document (one per statistics interval).
        /// Malformed or unexpectedly-shaped documents are ignored.
        /// </summary>
        public static void Handle(string statisticsJson)
        {
            // Null, empty or whitespace input returns before parsing, so every gauge keeps its
            // previous value.
            if (string.IsNullOrWhiteSpace(statisticsJson))
            {
                return;
            }

            // Only JsonException is caught, and any gauge already set before the failure keeps its
            // new value; other exception types propagate to the caller.
            try
            {
                // The using declaration disposes the document when the try block ends, so every
                // JsonElement read must happen inside this block.
                using var document = JsonDocument.Parse(statisticsJson);
                var root = document.RootElement;
                // A root that is an array or a scalar cannot hold the expected fields, so the
                // whole document is skipped.
                if (root.ValueKind != JsonValueKind.Object)
                {
                    return;
                }

                // The label falls back from client_id to name and then to "unknown"; for example,
                // a document with only {"name":"r1"} is labelled "r1".
                var clientId = GetString(root, "client_id") ?? GetString(root, "name") ?? "unknown";
                var role = GetString(root, "type") ?? "unknown"; // "producer" or "consumer"

                // A missing or non-numeric field sets the gauge to 0 rather than leaving it
                // unchanged.
                RouterMetricProviders.MessageCount
                    .WithLabels(clientId, role)
                    .Set(GetDouble(root, "msg_cnt"));
                RouterMetricProviders.MessageSizeBytes
                    .WithLabels(clientId, role)
                    .Set(GetDouble(root, "msg_size"));
                RouterMetricProviders.ReplyQueue
                    .WithLabels(clientId, role)
                    .Set(GetDouble(root, "replyq"));
                RouterMetricProviders.TransmittedMessages
                    .WithLabels(clientId, role)
                    .Set(GetDouble(root, "txmsgs"));
                RouterMetricProviders.ReceivedMessages
                    .WithLabels(clientId, role)
                    .Set(GetDouble(root, "rxmsgs"));
                RouterMetricProviders.TransmittedBytes
                    .WithLabels(clientId, role)
                    .Set(GetDouble(root, "txmsg_bytes"));
                RouterMetricProviders.ReceivedBytes
                    .WithLabels(clientId, role)
                    .Set(GetDouble(root, "rxmsg_bytes"));

                // Broker gauges carry only the client id, because role is not part of their label
                // set.
                UpdateBrokers(root, clientId);
                UpdateTopicsAndPartitions(root, clientId, role);
            }
            catch (JsonException)
            {
                // Ignore malformed statistics documents; they'll be replaced by the next interval.
            }
        }

        private static void UpdateBrokers(JsonElement root, string clientId)
        {
            if (!root.TryGetProperty("brokers", out var brokers) || brokers.ValueKind != JsonValueKind.Object)
            {
                return;
            }

            foreach (var broker in brokers.EnumerateObject())
            {
                // A missing nodeid reads as 0, so that broker is kept; only negative ids, such as
                // librdkafka's internal broker entries, are skipped.
                if (GetDouble(broker.Value, "nodeid") < 0)
                {
                    continue;
                }

                // The broker's own name field is preferred, with the object key as the fallback.
                var brokerName = GetString(broker.Value, "name") ?? broker.Name;

                RouterMetricProviders.BrokerOutboundMessages
                    .WithLabels(clientId, brokerName)
                    .Set(GetDouble(broker.Value, "outbuf_msg_cnt"));
                RouterMetricProviders.BrokerWaitingResponseMessages
                    .WithLabels(clientId, brokerName)
                    .Set(GetDouble(broker.Value, "waitresp_msg_cnt"));
                RouterMetricProviders.BrokerRoundTripTimeAvgMicroseconds
                    .WithLabels(clientId, brokerName)
                    .Set(GetNestedAvg(broker.Value, "rtt"));
                RouterMetricProviders.BrokerInternalLatencyAvgMicroseconds
                    .WithLabels(clientId, brokerName)
                    .Set(GetNestedAvg(broker.Value, "int_latency"));
            }
        }

        private static void UpdateTopicsAndPartitions(JsonElement root, string clientId, string role)
        {
            if (!root.TryGetProperty("topics", out var topics) || topics.ValueKind != JsonValueKind.Object)
            {
                return;
            }

            foreach (var topic in topics.EnumerateObject())
            {
                // A topic without a partitions object is skipped on its own, and the remaining
                // topics are still processed.
                if (!topic.Value.TryGetProperty("partitions", out var partitions) ||
                    partitions.ValueKind != JsonValueKind.Object)
                {
                    continue;
                }

                UpdatePartitions(clientId, role, topic.Name, partitions);
            }
        }

        private static void UpdatePartitions(string clientId, string role, string topicName, JsonElement partitions)
        {
            foreach (var partition in partitions.EnumerateObject())
            {
                // Partition ids are JSON object keys, so this is a string comparison and the key
                // is used unchanged as the partition label.
                if (partition.Name == "-1")
                {
                    continue; // librdkafka's internal UA (unassigned) partition
                }

                RouterMetricProviders.PartitionMessageQueue
                    .WithLabels(clientId, topicName, partition.Name)
                    .Set(GetDouble(partition.Value, "msgq_cnt"));
                RouterMetricProviders.PartitionTransmitMessageQueue
                    .WithLabels(clientId, topicName, partition.Name)
                    .Set(GetDouble(partition.Value, "xmit_msgq_cnt"));

                // Only consumer clients set ConsumerLag; for producers that gauge is never
                // touched.
                if (role == "consumer")
                {
                    var lag = GetDouble(partition.Value, "consumer_lag");
                    // A negative lag writes nothing, so the gauge keeps its last known value
                    // instead of showing -1.
                    if (lag >= 0) // -1 when unknown (no stored offset yet)
                    {
                        RouterMetricProviders.ConsumerLag
                            .WithLabels(clientId, topicName, partition.Name)
                            .Set(lag);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the property is missing or not a string, which lets callers chain
        /// fallbacks with ??.
        /// </summary>
        private static string GetString(JsonElement element, string property) =>
            element.TryGetProperty(property, out var value) && value.ValueKind == JsonValueKind.String
                ? value.GetString()
                : null;

        /// <summary>
        /// A value stored as a string, such as "msg_cnt":"5", is not a Number and therefore reads
        /// as 0.
        /// </summary>
        private static double GetDouble(JsonElement element, string property) =>
            element.TryGetProperty(property, out var value) && value.ValueKind == JsonValueKind.Number
                ? value.GetDouble()
                : 0;

        /// <summary>
        /// librdkafka reports window stats as nested objects with min/max/avg/... fields; we use the average.
        /// </summary>
        private static double GetNestedAvg(JsonElement element, string property) =>
            element.TryGetProperty(property, out var value) && value.ValueKind == JsonValueKind.Object
                ? GetDouble(value, "avg")
                : 0;
    }
}
