using System.Collections.Concurrent;
using Grpc.Net.Client;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Configs;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;
using MELRONIX.DataPlatforms.RemoteDataFeed;
using MELRONIX.Streaming.OpenData;
using static MELRONIX.DataPlatforms.Tests.BroadcastHost.BroadcastRelayTests;
using BridgeServer = MELRONIX.DataPlatforms.RemoteDataFeedServer.RemoteDataFeedServer;

namespace MELRONIX.DataPlatforms.Tests.BroadcastHost;

public class BroadcastTargetTests : IDisposable
{
    private readonly string directory = Path.Combine(Path.GetTempPath(), "broadcast-" + Guid.NewGuid());

    public void Dispose()
    {
        if (Directory.Exists(directory))
        {
            Directory.Delete(directory, true);
        }
    }

    [Fact]
    public async Task A_session_reaches_the_bridge_in_order_and_a_restarted_bridge_gets_what_it_missed_from_its_offset()
    {
        var config = Config();
        // The bridge target is added before the relay starts so the relay builds it into its
        // target list.
        var bridgePort = AddBridge(config);
        var events = new ConcurrentQueue<string>();
        var bridge = StartBridge(bridgePort, events);
        using var relay = StartRelay(config);
        var feed = Feed(config);
        await feed.InitialiseAsync(new InitialiseRequest());
        await feed.InitialiseLicenceAsync(new InitialiseLicenceRequest { Licence = "licence" });
        await feed.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = "s1" });
        await feed.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest { SessionKey = "s1", SentTimeTickCountMs = 1 });
        using (var stream = feed.PublishTelemetryMessages())
        {
            await stream.RequestStream.WriteAsync(new PublishTelemetryMessagesRequest { SessionKey = "s1", SentTimeTickCountMs = 2 });
            await stream.RequestStream.WriteAsync(new PublishTelemetryMessagesRequest { SessionKey = "s1", SentTimeTickCountMs = 3 });
            await stream.RequestStream.CompleteAsync();
            await stream;
        }

        var target = relay.Get<IReadOnlyList<IDownstreamTarget>>()[0];
        // Cursor 6 is the gsn of the third telemetry message, the last record sent.
        await Until(() => target.CursorGsn == 6);
        Assert.Equal(new[] { "Initialise", "Licence licence", "Start s1", "Telemetry s1 1", "Telemetry s1 2", "Telemetry s1 3" }, events);

        // With the bridge down, gsn 7 to 9 cannot be delivered and the cursor stays at 6.
        bridge.Stop();
        await feed.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest { SessionKey = "s1", SentTimeTickCountMs = 4 });
        await feed.UpdateSessionIdentifierAsync(new UpdateSessionIdentifierRequest { SessionKey = "s1", SessionIdentifier = "run 1" });
        await feed.CloseSessionAsync(new CloseSessionRequest { SessionKey = "s1" });
        Assert.Equal(6, target.CursorGsn);

        var missed = new ConcurrentQueue<string>();
        var restarted = StartBridge(bridgePort, missed);
        // The restarted bridge uses the same port. The target first resends Initialise and
        // Licence, then resumes after cursor 6 without repeating Start s1.
        await Until(() => target.CursorGsn == 9);
        restarted.Stop();
        Assert.Equal(new[] { "Initialise", "Licence licence", "Telemetry s1 4", "Identifier s1 run 1", "Stop s1" }, missed);
    }

    [Fact]
    public async Task A_late_bridge_first_gets_the_open_sessions_control_messages_the_log_no_longer_holds()
    {
        var config = Config();
        // A roll size of 1 lets compaction drop single records.
        config.Wal.SegmentRollBytes = 1;
        using (var relay = StartRelay(config))
        {
            var feed = Feed(config);
            await feed.InitialiseAsync(new InitialiseRequest());
            await feed.InitialiseLicenceAsync(new InitialiseLicenceRequest { Licence = "licence" });
            await feed.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = "s1" });
            await feed.UpdateSessionIdentifierAsync(new UpdateSessionIdentifierRequest { SessionKey = "s1", SessionIdentifier = "run 1" });
            await feed.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest { SessionKey = "s1", SentTimeTickCountMs = 1 });
            await feed.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = "s2" });
            await feed.CloseSessionAsync(new CloseSessionRequest { SessionKey = "s2" });
            await feed.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest { SessionKey = "s1", SentTimeTickCountMs = 2 });
            relay.Get<IWalCompactor>().Compact();
            // The first relay has no target, so compaction keeps only gsn 8, the last telemetry
            // record.
            Assert.Equal(8, relay.Get<IWriteAheadLog>().TailGsn);
        }

        var events = new ConcurrentQueue<string>();
        // The bridge target exists only for the second relay. It gets s1's Start and Identifier
        // from the cache, because the log no longer has them.
        var bridge = StartBridge(AddBridge(config), events);
        using (var relay = StartRelay(config))
        {
            await Until(() => relay.Get<IReadOnlyList<IDownstreamTarget>>()[0].CursorGsn == 8);
        }

        bridge.Stop();
        // Telemetry 1 and the closed s2 are not replayed.
        Assert.Equal(new[] { "Initialise", "Licence licence", "Start s1", "Identifier s1 run 1", "Telemetry s1 2" }, events);
    }

    [Fact]
    public async Task A_restarted_relays_bridge_target_first_sends_the_held_initialise_and_licence()
    {
        var config = Config();
        var events = new ConcurrentQueue<string>();
        var bridge = StartBridge(AddBridge(config), events);
        using (var relay = StartRelay(config))
        {
            var feed = Feed(config);
            await feed.InitialiseAsync(new InitialiseRequest());
            await feed.InitialiseLicenceAsync(new InitialiseLicenceRequest { Licence = "licence" });
            await Until(() => relay.Get<IReadOnlyList<IDownstreamTarget>>()[0].CursorGsn == 2);
        }

        // Only what the second relay sends is checked.
        events.Clear();
        using (var relay = StartRelay(config))
        {
            await Feed(config).InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = "s1" });
            await Until(() => relay.Get<IReadOnlyList<IDownstreamTarget>>()[0].CursorGsn == 3);
        }

        bridge.Stop();
        // The restarted relay sends Initialise and Licence again before Start s1, though the
        // bridge already had them.
        Assert.Equal(new[] { "Initialise", "Licence licence", "Start s1" }, events);
    }

    [Fact]
    public async Task An_identifier_or_details_record_for_a_session_not_open_is_logged_but_opens_no_session()
    {
        var config = Config();
        using var relay = StartRelay(config);
        var feed = Feed(config);
        await feed.UpdateSessionIdentifierAsync(new UpdateSessionIdentifierRequest { SessionKey = "s1", SessionIdentifier = "run 1" });
        await feed.UpdateSessionDetailsAsync(new UpdateSessionDetailsRequest { SessionKey = "s1" });

        // Both records are still logged, as gsn 1 and 2.
        Assert.Equal(2, relay.Get<IWriteAheadLog>().HeadGsn);
        Assert.Equal(0, relay.Get<IControlCache>().ActiveSessionCount);
    }

    [Fact]
    public async Task A_broker_target_writes_its_records_to_the_stand_in_file_and_drops_offload_records_when_told()
    {
        var config = Config();
        var folder = Path.Combine(directory, "broker");
        config.Targets.Brokers.Add(new BrokerDownstreamTargetConfig
        {
            BrokerUrl = new Uri(folder).AbsoluteUri, Domain = "d", Stream = "s", OffloadProcessing = false,
        });
        using var relay = StartRelay(config);
        var feed = Feed(config);
        await feed.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = "s1" });
        await feed.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest { SessionKey = "s1", SentTimeTickCountMs = 1 });
        await feed.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest { SessionKey = "s1", SentTimeTickCountMs = 2, CoverageCursorNs = 5 });
        await feed.CloseSessionAsync(new CloseSessionRequest { SessionKey = "s1" });
        await Until(() => relay.Get<IReadOnlyList<IDownstreamTarget>>()[0].CursorGsn == 4);

        var packets = new List<Packet>();
        using (var file = File.OpenRead(Path.Combine(folder, "d.s.packets")))
        {
            // The file holds length-delimited packets, read until its end.
            while (file.Position < file.Length)
            {
                packets.Add(Packet.Parser.ParseDelimitedFrom(file));
            }
        }

        // Gsn 3 is missing because it set CoverageCursorNs and was dropped as an offload record.
        Assert.Equal(new ulong[] { 1, 2, 4 }, packets.Select(packet => packet.Id));
        Assert.Equal(new[] { "InitialiseSession", "PublishTelemetryMessage", "CloseSession" }, packets.Select(packet => packet.Type));
        // The session open and close are essential, and telemetry is not.
        Assert.Equal(new[] { true, false, true }, packets.Select(packet => packet.IsEssential));
        Assert.Equal(1, PublishTelemetryMessageRequest.Parser.ParseFrom(packets[1].Content).SentTimeTickCountMs);
    }

    [Fact]
    public void A_retry_waits_from_the_initial_delay_doubling_up_to_the_maximum_plus_at_most_the_jitter()
    {
        var policy = new RetryPolicy(100, 1000, 50);
        for (var attempt = 0; attempt < 40; attempt++)
        {
            // Attempt 0 allows 100 to 150 ms, 3 allows 800 to 850, and 4 is capped at 1000 to
            // 1050. Attempts up to 39 check the cap holds for huge powers of two.
            var least = Math.Min(100 * Math.Pow(2, attempt), 1000);
            Assert.InRange(policy.GetDelay(attempt).TotalMilliseconds, least, least + 50);
        }
    }

    private BroadcastConfig Config() => new()
    {
        FeedPort = FreePort(),
        Wal = { Directory = directory, CompactionEnabled = true, CompactionIntervalMs = 3_600_000 },
    };

    private static int AddBridge(BroadcastConfig config)
    {
        var port = FreePort();
        config.Targets.Bridges.Add(new BridgeDownstreamTargetConfig
        {
            Host = "127.0.0.1", Port = port, Retry = { InitialDelayMs = 20, MaxDelayMs = 100, JitterMs = 10 },
        });
        return port;
    }

    private static RemoteDataFeedService.RemoteDataFeedServiceClient Feed(BroadcastConfig config) =>
        new(GrpcChannel.ForAddress($"http://127.0.0.1:{config.FeedPort}"));

    private static BridgeServer StartBridge(int port, ConcurrentQueue<string> events)
    {
        Environment.SetEnvironmentVariable("RemoteDataFeedServer__ListenAddress", "127.0.0.1");
        var server = new BridgeServer();
        server.Initialise += (_, _) => events.Enqueue("Initialise");
        server.InitialiseLicence += (_, e) => events.Enqueue("Licence " + e.Licence);
        server.SessionStarted += (_, e) => events.Enqueue("Start " + e.SessionKey);
        server.SessionIdentifierChanged += (_, e) => events.Enqueue($"Identifier {e.SessionKey} {e.SessionIdentifier}");
        server.TelemetryDataReceived += (_, e) => events.Enqueue($"Telemetry {e.SessionKey} {e.SentTimeTickCountMs}");
        server.SessionStopped += (_, e) => events.Enqueue("Stop " + e.SessionKey);
        server.Start(port);
        return server;
    }

    private static async Task Until(Func<bool> condition)
    {
        // Polls every 20 ms and fails after about 10 s of waiting. Only the sleeps are counted,
        // not the time spent in the condition.
        for (var waited = 0; !condition(); waited += 20)
        {
            Assert.True(waited < 10_000, "Timed out.");
            await Task.Delay(20);
        }
    }
}
