using Grpc.Core;
using Grpc.Net.Client;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;
using MELRONIX.DataPlatforms.RemoteDataFeed;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Forwarding;

/// <summary>
/// The RemoteDataFeed client a bridge target sends its records through, to the bridge's address:
/// each record as the call it came in as. Streamed telemetry goes on one open stream, completed
/// (and so acknowledged) before any other call and whenever the target asks.
/// </summary>
public sealed class RemoteDataFeedForwardingClient
{
    private GrpcChannel? channel;
    private RemoteDataFeedService.RemoteDataFeedServiceClient? client;
    private AsyncClientStreamingCall<PublishTelemetryMessagesRequest, PublishTelemetryMessagesResponse>? stream;

    public RemoteDataFeedForwardingClient(string address)
    {
        Address = address;
    }

    public string Address { get; }

    /// <summary>
    /// Whether telemetry written to the open stream waits for the stream's completion.
    /// </summary>
    public bool Pending => stream is not null;

    /// <summary>
    /// Opens a channel and proves the bridge answers with a heartbeat.
    /// </summary>
    public async Task ConnectAsync(CancellationToken token)
    {
        Disconnect();
        channel = GrpcChannel.ForAddress(Address);
        client = new RemoteDataFeedService.RemoteDataFeedServiceClient(channel);
        await client.HeartbeatAsync(new HeartbeatRequest { Status = "relay" }, cancellationToken: token);
    }

    public async Task SendAsync(WalRecord record, CancellationToken token)
    {
        var client = this.client ?? throw new InvalidOperationException($"Not connected to {Address}.");
        if (record.Type == FeedMessageType.PublishTelemetryMessages)
        {
            stream ??= client.PublishTelemetryMessages();
            await stream.RequestStream.WriteAsync(PublishTelemetryMessagesRequest.Parser.ParseFrom(record.Payload), token);
            return;
        }

        await CompleteAsync(token);
        var payload = record.Payload;
        Task call = record.Type switch
        {
            FeedMessageType.Initialise => client.InitialiseAsync(InitialiseRequest.Parser.ParseFrom(payload), cancellationToken: token).ResponseAsync,
            FeedMessageType.InitialiseLicence => client.InitialiseLicenceAsync(InitialiseLicenceRequest.Parser.ParseFrom(payload), cancellationToken: token).ResponseAsync,
            FeedMessageType.InitialiseSession => client.InitialiseSessionAsync(InitialiseSessionRequest.Parser.ParseFrom(payload), cancellationToken: token).ResponseAsync,
            FeedMessageType.CloseSession => client.CloseSessionAsync(CloseSessionRequest.Parser.ParseFrom(payload), cancellationToken: token).ResponseAsync,
            FeedMessageType.PublishTelemetryMessage => client.PublishTelemetryMessageAsync(PublishTelemetryMessageRequest.Parser.ParseFrom(payload), cancellationToken: token).ResponseAsync,
            FeedMessageType.UpdateSessionIdentifier => client.UpdateSessionIdentifierAsync(UpdateSessionIdentifierRequest.Parser.ParseFrom(payload), cancellationToken: token).ResponseAsync,
            FeedMessageType.UpdateSessionDetails => client.UpdateSessionDetailsAsync(UpdateSessionDetailsRequest.Parser.ParseFrom(payload), cancellationToken: token).ResponseAsync,
            FeedMessageType.AssociateSessions => client.AssociateSessionsAsync(AssociateSessionsRequest.Parser.ParseFrom(payload), cancellationToken: token).ResponseAsync,
            _ => throw new InvalidOperationException($"Record {record.Gsn} has no call of its own: {record.Type}."),
        };
        await call;
    }

    /// <summary>
    /// Completes the open telemetry stream, if any, and waits for the bridge's answer.
    /// </summary>
    public async Task CompleteAsync(CancellationToken token)
    {
        if (stream is null)
        {
            return;
        }

        using var call = stream;
        stream = null;
        await call.RequestStream.CompleteAsync().WaitAsync(token);
        await call.ResponseAsync.WaitAsync(token);
    }

    public void Disconnect()
    {
        stream?.Dispose();
        stream = null;
        client = null;
        channel?.Dispose();
        channel = null;
    }
}
