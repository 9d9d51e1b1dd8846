using MELRONIX.DataPlatforms.Secu4.Routing.PrometheusMetrics;

namespace MELRONIX.DataPlatforms.Tests.RoutingPrometheusMetrics;

/// <summary>
/// The collector writes into the process-wide default registry, so every lookup and export check
/// below filters on the client id "b14-consumer".
/// </summary>
public class RouterStatisticsCollectorTests
{
    [Fact]
    public void Statistics_set_client_broker_and_partition_gauges()
    {
        RouterStatisticsCollector.Handle("""
            {
              "name": "b14-consumer#consumer-1", "client_id": "b14-consumer", "type": "consumer",
              "msg_cnt": 12, "msg_size": 3400, "replyq": 2, "txmsgs": 0, "rxmsgs": 900, "rxmsg_bytes": 81000,
              "brokers": {
                "localhost:9092/bootstrap": { "name": "localhost:9092/bootstrap", "nodeid": -1, "outbuf_msg_cnt": 99 },
                "localhost:9092/1": { "name": "localhost:9092/1", "nodeid": 1, "outbuf_msg_cnt": 3, "waitresp_msg_cnt": 1,
                                      "rtt": { "avg": 1500 }, "int_latency": { "avg": 40 } }
              },
              "topics": {
                "secu4-commands": { "partitions": {
                  "0": { "msgq_cnt": 4, "xmit_msgq_cnt": 1, "consumer_lag": 17 },
                  "1": { "consumer_lag": -1 },
                  "-1": { "msgq_cnt": 50 } } }
              }
            }
            """);
        // A payload that is not JSON must neither throw nor disturb the gauges set by the call
        // above; the asserts that follow still read the first payload's values.
        RouterStatisticsCollector.Handle("{ not json");

        Assert.Equal(12, RouterMetricProviders.MessageCount.WithLabels("b14-consumer", "consumer").Value);
        Assert.Equal(3400, RouterMetricProviders.MessageSizeBytes.WithLabels("b14-consumer", "consumer").Value);
        Assert.Equal(900, RouterMetricProviders.ReceivedMessages.WithLabels("b14-consumer", "consumer").Value);
        Assert.Equal(81000, RouterMetricProviders.ReceivedBytes.WithLabels("b14-consumer", "consumer").Value);
        Assert.Equal(3, RouterMetricProviders.BrokerOutboundMessages.WithLabels("b14-consumer", "localhost:9092/1").Value);
        Assert.Equal(1500, RouterMetricProviders.BrokerRoundTripTimeAvgMicroseconds.WithLabels("b14-consumer", "localhost:9092/1").Value);
        Assert.Equal(40, RouterMetricProviders.BrokerInternalLatencyAvgMicroseconds.WithLabels("b14-consumer", "localhost:9092/1").Value);
        Assert.Equal(4, RouterMetricProviders.PartitionMessageQueue.WithLabels("b14-consumer", "secu4-commands", "0").Value);
        Assert.Equal(17, RouterMetricProviders.ConsumerLag.WithLabels("b14-consumer", "secu4-commands", "0").Value);

        // Checks that no series is exported for the bootstrap broker (nodeid -1), for partition
        // "-1", or for a consumer lag reported as -1.
        var exported = Metrics().Split('\n');
        Assert.DoesNotContain(exported, l => l.Contains("b14-consumer") && l.Contains("bootstrap"));
        Assert.DoesNotContain(exported, l => l.Contains("b14-consumer") && l.Contains("partition=\"-1\""));
        Assert.DoesNotContain(exported, l => l.StartsWith("router_consumer_lag") && l.Contains("b14-consumer") && l.Contains("partition=\"1\""));
    }

    private static string Metrics()
    {
        using var stream = new MemoryStream();
        // The exporter is async and this helper is sync, so it blocks until the whole text is in
        // the stream.
        Prometheus.Metrics.DefaultRegistry.CollectAndExportAsTextAsync(stream).GetAwaiter().GetResult();
        return System.Text.Encoding.UTF8.GetString(stream.ToArray());
    }
}
