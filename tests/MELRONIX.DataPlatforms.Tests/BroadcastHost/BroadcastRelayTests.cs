using System.Net;
using System.Net.Sockets;
using Grpc.Net.Client;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Abstractions;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Configs;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Listening;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Host;
using MELRONIX.DataPlatforms.RemoteDataFeed;
using Microsoft.Extensions.DependencyInjection;

namespace MELRONIX.DataPlatforms.Tests.BroadcastHost;

public class BroadcastRelayTests
{
    [Fact]
    public void A_configuration_with_errors_is_refused_with_all_of_them_in_one_message()
    {
        // Every field here is invalid, and "b" is reused across a bridge and a broker.
        var config = new BroadcastConfig { FeedPort = 0, Wal = { Directory = "", SegmentRollBytes = 0 } };
        config.Targets.Bridges.Add(new BridgeDownstreamTargetConfig { Name = "b", Host = "", Port = 1, QueueCapacity = 0 });
        config.Targets.Brokers.Add(new BrokerDownstreamTargetConfig { Name = "b", BrokerUrl = "x", Stream = "s" });

        var exception = Assert.Throws<ArgumentException>(() => new ServiceCollection().AddBroadcastServices(config));

        // All errors must appear in one exception message, not only the first.
        foreach (var part in new[] { "FeedPort", "Wal.Directory", "Wal.SegmentRollBytes", "'b': QueueCapacity", "'b': Host", "'b' is used more than once" })
        {
            Assert.Contains(part, exception.Message);
        }
    }

    [Fact]
    public async Task A_session_sent_over_grpc_lands_in_the_logs_and_the_cache_and_comes_back_after_a_restart()
    {
        var directory = Path.Combine(Path.GetTempPath(), "broadcast-" + Guid.NewGuid());
        var config = new BroadcastConfig
        {
            FeedPort = FreePort(),
            Wal = { Directory = directory, CompactionEnabled = false },
        };

        try
        {
            using (var relay = StartRelay(config))
            {
                using var channel = GrpcChannel.ForAddress($"http://127.0.0.1:{config.FeedPort}");
                var client = new RemoteDataFeedService.RemoteDataFeedServiceClient(channel);
                // The gsns run 1 Initialise, 2 Licence, 3 session s1, 4 identifier, 5 to 7
                // telemetry, 8 and 9 open and close s2.
                await client.InitialiseAsync(new InitialiseRequest());
                await client.InitialiseLicenceAsync(new InitialiseLicenceRequest { Licence = "licence" });
                await client.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = "s1", SessionType = "Live" });
                await client.UpdateSessionIdentifierAsync(new UpdateSessionIdentifierRequest { SessionKey = "s1", SessionIdentifier = "run 1" });
                await client.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest { SessionKey = "s1", SentTimeTickCountMs = 1 });
                using (var stream = client.PublishTelemetryMessages())
                {
                    await stream.RequestStream.WriteAsync(new PublishTelemetryMessagesRequest { SessionKey = "s1", SentTimeTickCountMs = 2 });
                    await stream.RequestStream.WriteAsync(new PublishTelemetryMessagesRequest { SessionKey = "s1", SentTimeTickCountMs = 3, CoverageCursorNs = 5 });
                    await stream.RequestStream.CompleteAsync();
                    await stream;
                }

                await client.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = "s2" });
                await client.CloseSessionAsync(new CloseSessionRequest { SessionKey = "s2" });

                var records = relay.Get<IWriteAheadLog>().ReadFrom(0).ToList();
                Assert.Equal(Enumerable.Range(1, 9).Select(gsn => (long)gsn), records.Select(record => record.Gsn));
                // records[6] is gsn 7, the second streamed message. It is marked Offload, and it
                // alone among the telemetry sets CoverageCursorNs.
                Assert.Equal(FeedMessageType.PublishTelemetryMessages, records[6].Type);
                Assert.Equal(3, PublishTelemetryMessagesRequest.Parser.ParseFrom(records[6].Payload).SentTimeTickCountMs);
                Assert.True(records[6].Offload);
                // The control log keeps every non-telemetry record, including those of the closed
                // s2.
                Assert.Equal(new long[] { 1, 2, 3, 4, 8, 9 }, relay.Get<IControlWriteAheadLog>().ReadFrom(0).Select(record => record.Gsn));
                // The cache holds only the records of the still-open s1 and the global Initialise
                // and Licence.
                Assert.Equal(new long[] { 1, 2, 3, 4 }, relay.Get<IControlCache>().Snapshot().Select(record => record.Gsn));
            }

            // A second relay on the same directory must rebuild the log and cache from disk.
            using (var relay = StartRelay(config))
            {
                Assert.Equal(9, relay.Get<IWriteAheadLog>().ReadFrom(0).Count());
                Assert.Equal(new long[] { 1, 2, 3, 4 }, relay.Get<IControlCache>().Snapshot().Select(record => record.Gsn));

                using var channel = GrpcChannel.ForAddress($"http://127.0.0.1:{config.FeedPort}");
                await new RemoteDataFeedService.RemoteDataFeedServiceClient(channel)
                    .CloseSessionAsync(new CloseSessionRequest { SessionKey = "s1" });
                // The close of s1 is appended as gsn 10 and leaves no session open.
                Assert.Equal(10, relay.Get<IWriteAheadLog>().HeadGsn);
                Assert.Equal(0, relay.Get<IControlCache>().ActiveSessionCount);
            }
        }
        finally
        {
            Directory.Delete(directory, true);
        }
    }

    internal static RunningRelay StartRelay(BroadcastConfig config)
    {
        var provider = new ServiceCollection()
            .AddSingleton<ILogger>(new TestLogger())
            .AddBroadcastServices(config)
            .BuildServiceProvider();
        ((BroadcastListenerServer)provider.GetRequiredService<IBroadcastListenerServer>()).ListenAddress = IPAddress.Loopback;
        var service = provider.GetRequiredService<IBroadcastService>();
        service.Start();
        return new RunningRelay(provider, service);
    }

    internal static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    internal sealed record RunningRelay(ServiceProvider Provider, IBroadcastService Service) : IDisposable
    {
        public T Get<T>() where T : notnull => Provider.GetRequiredService<T>();

        /// <summary>
        /// The service is stopped before the provider disposes the singletons it uses.
        /// </summary>
        public void Dispose()
        {
            Service.Stop();
            Provider.Dispose();
        }
    }
}
