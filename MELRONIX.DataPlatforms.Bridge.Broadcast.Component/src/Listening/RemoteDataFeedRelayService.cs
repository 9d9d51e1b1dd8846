using Google.Protobuf;
using Grpc.Core;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Licensing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Offloading;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Sequencing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;
using MELRONIX.DataPlatforms.RemoteDataFeed;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Listening;

/// <summary>
/// Every call of the RemoteDataFeed service: each one that carries the feed is sequenced into the
/// log as the request's bytes and answered once the log holds it; heartbeat and shutdown are
/// answered here.
/// </summary>
internal sealed class RemoteDataFeedRelayService : RemoteDataFeedService.RemoteDataFeedServiceBase
{
    private readonly ISequencer sequencer;
    private readonly ILicenceCoordinator licenceCoordinator;
    private readonly IControlCache controlCache;
    private readonly IOffloadObserver offloadObserver;
    private readonly ILogger logger;

    public RemoteDataFeedRelayService(
        ISequencer sequencer,
        ILicenceCoordinator licenceCoordinator,
        IControlCache controlCache,
        IOffloadObserver offloadObserver,
        ILogger logger)
    {
        this.sequencer = sequencer;
        this.licenceCoordinator = licenceCoordinator;
        this.controlCache = controlCache;
        this.offloadObserver = offloadObserver;
        this.logger = logger;
    }

    /// <summary>
    /// Echoes the status and is never sequenced, so heartbeats leave nothing in the log.
    /// </summary>
    public override Task<HeartbeatResponse> Heartbeat(HeartbeatRequest request, ServerCallContext context) =>
        Task.FromResult(new HeartbeatResponse { Status = request.Status });

    public override Task<InitialiseResponse> Initialise(InitialiseRequest request, ServerCallContext context)
    {
        // Sequenced before the coordinator holds it, so the held handshake always has a GSN;
        // handshakes belong to no session, hence the empty key.
        licenceCoordinator.SourceHandshake(Sequence(FeedMessageType.Initialise, string.Empty, request));
        return Task.FromResult(new InitialiseResponse());
    }

    public override Task<InitialiseLicenceResponse> InitialiseLicence(InitialiseLicenceRequest request, ServerCallContext context)
    {
        licenceCoordinator.SourceHandshake(Sequence(FeedMessageType.InitialiseLicence, string.Empty, request));
        return Task.FromResult(new InitialiseLicenceResponse());
    }

    public override Task<InitialiseSessionResponse> InitialiseSession(InitialiseSessionRequest request, ServerCallContext context)
    {
        Sequence(FeedMessageType.InitialiseSession, request.SessionKey, request);
        // The count comes from the control cache, which this method doesn't update itself.
        logger.Info($"Session {request.SessionKey} started; {controlCache.ActiveSessionCount} open session(s).");
        return Task.FromResult(new InitialiseSessionResponse());
    }

    public override Task<CloseSessionResponse> CloseSession(CloseSessionRequest request, ServerCallContext context)
    {
        Sequence(FeedMessageType.CloseSession, request.SessionKey, request);
        // The observer hears of the close only after the close record is in the log.
        offloadObserver.SessionClosed(request.SessionKey);
        logger.Info($"Session {request.SessionKey} closed after {request.TelemetryMessagesSent} message(s); {controlCache.ActiveSessionCount} open session(s).");
        return Task.FromResult(new CloseSessionResponse());
    }

    public override Task<PublishTelemetryMessageResponse> PublishTelemetryMessage(PublishTelemetryMessageRequest request, ServerCallContext context)
    {
        // Offload is judged per message from its coverage cursor, before sequencing, and is passed
        // along with the record.
        var offload = offloadObserver.Observe(request.SessionKey, request.CoverageCursorNs);
        sequencer.Sequence(FeedMessageType.PublishTelemetryMessage, request.SessionKey, offload, request.ToByteArray());
        return Task.FromResult(new PublishTelemetryMessageResponse());
    }

    public override async Task<PublishTelemetryMessagesResponse> PublishTelemetryMessages(
        IAsyncStreamReader<PublishTelemetryMessagesRequest> requestStream,
        ServerCallContext context)
    {
        // Each message is sequenced as it arrives, and the single response sent after the source
        // ends the stream acknowledges them all. If the call is cancelled, reading throws, and the
        // messages already sequenced stay in the log without a reply.
        await foreach (var request in requestStream.ReadAllAsync(context.CancellationToken))
        {
            var offload = offloadObserver.Observe(request.SessionKey, request.CoverageCursorNs);
            sequencer.Sequence(FeedMessageType.PublishTelemetryMessages, request.SessionKey, offload, request.ToByteArray());
        }

        return new PublishTelemetryMessagesResponse();
    }

    public override Task<UpdateSessionIdentifierResponse> UpdateSessionIdentifier(UpdateSessionIdentifierRequest request, ServerCallContext context)
    {
        Sequence(FeedMessageType.UpdateSessionIdentifier, request.SessionKey, request);
        return Task.FromResult(new UpdateSessionIdentifierResponse());
    }

    public override Task<UpdateSessionDetailsResponse> UpdateSessionDetails(UpdateSessionDetailsRequest request, ServerCallContext context)
    {
        Sequence(FeedMessageType.UpdateSessionDetails, request.SessionKey, request);
        return Task.FromResult(new UpdateSessionDetailsResponse());
    }

    /// <summary>
    /// An association is kept with its parent session.
    /// </summary>
    public override Task<AssociateSessionsResponse> AssociateSessions(AssociateSessionsRequest request, ServerCallContext context)
    {
        // The parent's key stands as the session key, so the control cache files the association
        // with the parent's records.
        Sequence(FeedMessageType.AssociateSessions, request.ParentSessionKey, request);
        return Task.FromResult(new AssociateSessionsResponse());
    }

    /// <summary>
    /// The source's shutdown ends its own feed, not the relay, which keeps serving its targets.
    /// </summary>
    public override Task<ShutdownResponse> Shutdown(ShutdownRequest request, ServerCallContext context)
    {
        // Nothing is sequenced, so targets never see the source's shutdown.
        logger.Warning($"Source shut down: {request.Reason}");
        return Task.FromResult(new ShutdownResponse { Success = true });
    }

    /// <summary>
    /// Records sequenced here always carry offload false; only telemetry gets a flag from the
    /// observer.
    /// </summary>
    private WalRecord Sequence(FeedMessageType type, string sessionKey, IMessage request) =>
        sequencer.Sequence(type, sessionKey, false, request.ToByteArray());
}
