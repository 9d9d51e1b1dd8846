using MELRONIX.DataPlatforms.Contracts.Metrics;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.MetricCollector.Client;
using MELRONIX.DataPlatforms.MetricCollector.Contracts;
using MELRONIX.DataPlatforms.ServiceConnectors.Core;
using MELRONIX.DataPlatforms.Tests.ServiceConnectors;
using MessagePack;

namespace MELRONIX.DataPlatforms.Tests.MetricCollector;

public class MetricCollectorTests
{
    [Fact]
    public async Task Collector_publishes_a_full_batch_as_MessagePack_on_the_metric_collector_subject()
    {
        // The subscription is opened before the host starts, so a batch published during start-up
        // is still captured.
        var received = Nats.Subscribe("metric_collector");
        var logger = new TestLogger();
        var tokenProvider = new CancellationTokenProvider();
        var repository = new ServiceRepository();
        var host = new ServiceHost(logger, tokenProvider, repository);
        var uri = new Uri(Nats.Url);
        var collector = new MetricCollectorProvider(logger, host, repository, tokenProvider, uri.Host, uri.Port,
            CommunicationType.Nats, batchSize: 2, timeWindowSize: 600_000).Provide();
        Assert.NotNull(collector);
        await host.InitiateAll();
        await host.StartAll();
        // A random message id picks out this run's batch from anything else published on the
        // shared subject.
        var messageId = (ulong)Random.Shared.NextInt64();

        collector.Add(messageId, 7, 1, 1000);
        collector.Add(messageId, 7, 2, 2000);

        // Other batches on the subject are skipped. Only the one whose first packet carries this
        // message id ends the wait.
        await Nats.WaitUntil(() => received.Any(m =>
            MessagePackSerializer.Deserialize<MetricPacketCollection>(m).Packets[0].MessageId == messageId));
        var packets = received.Select(m => MessagePackSerializer.Deserialize<MetricPacketCollection>(m).Packets)
            .Single(p => p[0].MessageId == messageId);
        Assert.Equal([(7UL, 1, 1000L), (7UL, 2, 2000L)], packets.Select(p => (p.CorrelationId, p.StepNumber, p.TimestampTicks)));
    }
}
