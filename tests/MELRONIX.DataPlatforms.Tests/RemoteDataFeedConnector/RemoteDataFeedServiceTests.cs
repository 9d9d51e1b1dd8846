using System.Net;
using System.Net.Sockets;
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector;
using MELRONIX.DataPlatforms.RemoteDataFeed;
using MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;
using Connector = MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector.RemoteDataFeedService;
using Feed = MELRONIX.DataPlatforms.RemoteDataFeed.RemoteDataFeedService;

namespace MELRONIX.DataPlatforms.Tests.RemoteDataFeedConnector;

public class RemoteDataFeedServiceTests
{
    /// <summary>
    /// Records each callback as one line. The lock guards the list because the server may invoke
    /// callbacks on different threads.
    /// </summary>
    private sealed class RecordingListener : IRemoteDatafeedServerListener
    {
        public List<string> Lines { get; } = [];

        public event EventHandler<ShutdownEventArgs>? ShutdownRequestedEventHandler;

        private void Add(string line) { lock (Lines) Lines.Add(line); }

        public void OnHeartbeatReceived(HeartbeatEventArgs e) => Add("heartbeat " + e.Status);
        public void OnTelemetryDataReceived(TelemetryDataReceivedEventArgs e) =>
            Add($"telemetry {e.SessionKey} {Convert.ToHexString(e.DataBufferHolder.Buffer.ToByteArray())} {e.DataBufferHolder.RecordDataType} {e.SentTimeTickCountMs} {e.CoverageCursorNs}");
        public void OnSessionStarted(SessionStartedEventArgs e) => Add($"started {e.SessionKey} {e.SessionType} {e.DataSource}");
        public void OnSessionStopped(SessionStoppedEventArgs e) => Add($"stopped {e.SessionKey} {e.TelemetryMessagesSent}");
        public void OnSessionIdentifierChanged(SessionIdentifierChangedEventArgs e) => Add($"identifier {e.SessionKey} {e.SessionIdentifier}");
        public void OnSessionDetailsChanged(SessionDetailsChangedEventArgs e) => Add($"details {e.SessionKey} {string.Join(",", e.Details.Select(d => d.SessionDetailName + "=" + d.SessionDetailValue))}");
        public void OnAssociateSessionsUpdated(AssociateSessionsUpdatedEventArgs e) => Add($"associate {e.ParentSessionKey} {e.ChildSessionKey} {e.AssociateName} {e.AssociateGroup} {e.AssociateVersion}");
        public void OnShutdownRequested(ShutdownEventArgs e) => Add("shutdown " + e.Reason);
        public void OnInitialiseReceived(InitialiseEventArgs e) => Add("initialise " + e.Key);
        public void OnInitialiseLicenceReceived(InitialiseLicenceEventArgs e) => Add("licence " + e.Licence);
        public void OnStarted() => Add("server started");
    }

    private static RecordDataBufferHolder Holder(params byte[] bytes) =>
        new() { Buffer = ByteString.CopyFrom(bytes), RecordDataType = RecordDataType._12Word };

    /// <summary>
    /// Starts the connector on a free loopback port and makes its first call, retrying until the
    /// server, which the connector starts in the background, listens.
    /// </summary>
    private static async Task<(Connector Service, RecordingListener Listener, Feed.RemoteDataFeedServiceClient Client)> StartAsync(
        Func<Feed.RemoteDataFeedServiceClient, Task> firstCall)
    {
        // This must be in place before Start, which brings up the server that the client below
        // dials on 127.0.0.1.
        Environment.SetEnvironmentVariable("RemoteDataFeedServer__ListenAddress", "127.0.0.1");
        // Port 0 makes the OS choose a free port. It is released at once so the connector can bind
        // it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var listener = new RecordingListener();
        var service = new Connector();
        service.Start(port, listener);
        var client = new Feed.RemoteDataFeedServiceClient(GrpcChannel.ForAddress($"http://127.0.0.1:{port}"));

        // Only Unavailable within ten seconds is retried. After the deadline, or on any other
        // status, the exception ends the test.
        var deadline = DateTime.UtcNow.AddSeconds(10);
        while (true)
        {
            try
            {
                // This first call doubles as the readiness probe. The expected lines show it
                // reaching the listener exactly once despite retries.
                await firstCall(client);
                return (service, listener, client);
            }
            catch (RpcException e) when (e.StatusCode == StatusCode.Unavailable && DateTime.UtcNow < deadline)
            {
                await Task.Delay(100);
            }
        }
    }

    [Fact]
    public async Task Relays_a_session_fed_over_grpc_to_the_listener_until_stopped()
    {
        var (service, listener, client) = await StartAsync(async client =>
            await client.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = "s1", SessionType = "race", DataSource = "car" }));

        await client.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest
            { SessionKey = "s1", DataBufferHolder = Holder(1, 2, 3), SentTimeTickCountMs = 7, CoverageCursorNs = 5 });
        // Awaiting the call waits for the server's reply to the completed stream, so the second
        // telemetry line is recorded before the identifier update.
        using (var call = client.PublishTelemetryMessages())
        {
            await call.RequestStream.WriteAsync(new PublishTelemetryMessagesRequest
                { SessionKey = "s1", DataBufferHolder = Holder(4, 5), SentTimeTickCountMs = 8, CoverageCursorNs = 6 });
            await call.RequestStream.CompleteAsync();
            await call;
        }
        await client.UpdateSessionIdentifierAsync(new UpdateSessionIdentifierRequest { SessionKey = "s1", SessionIdentifier = "lap 1" });
        await client.CloseSessionAsync(new CloseSessionRequest { SessionKey = "s1", TelemetryMessagesSent = 2 });
        // Once stopped, the heartbeat below must fail and must not appear among the listener's
        // lines.
        service.Stop();

        await Assert.ThrowsAsync<RpcException>(async () => await client.HeartbeatAsync(new HeartbeatRequest { Status = "late" }));
        // "server started" comes first: OnStarted fires before any request is relayed.
        Assert.Equal(
        [
            "server started",
            "started s1 race car",
            "telemetry s1 010203 _12Word 7 5",
            "telemetry s1 0405 _12Word 8 6",
            "identifier s1 lap 1",
            "stopped s1 2",
        ], listener.Lines);
    }

    [Fact]
    public async Task Relays_the_other_calls_and_answers_them()
    {
        // Assigned inside the probe, so it is set once StartAsync returns.
        HeartbeatResponse heartbeat = null!;
        var (service, listener, client) = await StartAsync(async client =>
            heartbeat = await client.HeartbeatAsync(new HeartbeatRequest { Status = "ok" }));
        var initialise = await client.InitialiseAsync(new InitialiseRequest());
        await client.InitialiseLicenceAsync(new InitialiseLicenceRequest { Licence = "L" });
        await client.UpdateSessionDetailsAsync(new UpdateSessionDetailsRequest
            { SessionKey = "s1", Details = { new SessionDetail { SessionDetailName = "track", SessionDetailValue = "north" } } });
        await client.AssociateSessionsAsync(new AssociateSessionsRequest
            { ParentSessionKey = "p", ChildSessionKey = "c", AssociateName = "n", AssociateGroup = "g", AssociateVersion = 3 });
        var shutdown = await client.ShutdownAsync(new ShutdownRequest { Reason = "done" });
        service.Stop();

        Assert.Equal("ok", heartbeat.Status);
        Assert.True(shutdown.Success);
        // The initialise key is taken from the reply, so the listener must have seen the same key
        // that was returned to the client.
        Assert.Equal(
        [
            "server started",
            "heartbeat ok",
            "initialise " + initialise.Key,
            "licence L",
            "details s1 track=north",
            "associate p c n g 3",
            "shutdown done",
        ], listener.Lines);
        // each generated class reaches the descriptor at its own index, the one the first-commit list binds it to
        Assert.All(RemoteDataFeedReflection.Descriptor.MessageTypes, type => Assert.Same(type, ((IMessage)Activator.CreateInstance(type.ClrType)!).Descriptor));
    }
}
