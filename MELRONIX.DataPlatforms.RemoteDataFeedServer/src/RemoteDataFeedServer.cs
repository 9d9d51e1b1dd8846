using System.Net;
using Grpc.Core;
using MELRONIX.DataPlatforms.RemoteDataFeed;
using MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;

namespace MELRONIX.DataPlatforms.RemoteDataFeedServer;

/// <summary>
/// gRPC server of the RemoteDataFeed service: each call raises its event with the request's fields
/// and is answered with its response message.
/// </summary>
public sealed class RemoteDataFeedServer
{
    /// <summary>
    /// Start and Stop both block while holding this lock, so the two never interleave.
    /// </summary>
    private readonly object sync = new();
    private WebApplication? app;
    /// <summary>
    /// Once set it is never cleared, so an instance cannot be started again after Stop.
    /// </summary>
    private bool stopped;

    /// <summary>
    /// Handlers run synchronously inside the gRPC call, before the response is sent. Several calls
    /// can raise events at the same time. An exception from a handler propagates out of that call.
    /// </summary>
    public event EventHandler<HeartbeatEventArgs>? Heartbeat;
    public event EventHandler<InitialiseEventArgs>? Initialise;
    public event EventHandler<InitialiseLicenceEventArgs>? InitialiseLicence;
    public event EventHandler<SessionStartedEventArgs>? SessionStarted;
    public event EventHandler<SessionStoppedEventArgs>? SessionStopped;
    public event EventHandler<TelemetryDataReceivedEventArgs>? TelemetryDataReceived;
    public event EventHandler<SessionIdentifierChangedEventArgs>? SessionIdentifierChanged;
    public event EventHandler<SessionDetailsChangedEventArgs>? SessionDetailsChanged;
    public event EventHandler<AssociateSessionsUpdatedEventArgs>? AssociateSessionsUpdated;
    public event EventHandler<ShutdownEventArgs>? Shutdown;

    /// <summary>
    /// Listens for HTTP/2 without TLS on the port, on every address unless the setting
    /// RemoteDataFeedServer:ListenAddress (environment variable RemoteDataFeedServer__ListenAddress)
    /// names one, and returns once listening. Ignored while running and after Stop.
    /// </summary>
    public void Start(int port)
    {
        lock (sync)
        {
            if (app is not null || stopped) return;

            var builder = WebApplication.CreateBuilder();
            // This is null when the setting is absent. A malformed value makes IPAddress.Parse
            // throw, so Start fails before anything listens.
            var address = builder.Configuration["RemoteDataFeedServer:ListenAddress"];
            // With HTTP/2 only and no TLS, there is no ALPN negotiation, so clients must speak
            // HTTP/2 from the first byte.
            builder.WebHost.ConfigureKestrel(options => options.Listen(
                address is null ? IPAddress.Any : IPAddress.Parse(address), port,
                listen => listen.Protocols = HttpProtocols.Http2));
            builder.Services.AddGrpc();
            // This registers this instance so that Service can receive it through its constructor.
            builder.Services.AddSingleton(this);
            var application = builder.Build();
            // The framework activates Service from DI, and every instance gets the same server.
            application.MapGrpcService<Service>();
            // A bind failure, such as the port being in use, surfaces here. app then stays null,
            // so a later Start can try again.
            application.StartAsync().GetAwaiter().GetResult();
            app = application;
        }
    }

    /// <summary>
    /// Stops listening; a Start that has not run yet will not start the server.
    /// </summary>
    public void Stop()
    {
        lock (sync)
        {
            // This is set before the null check, so a Stop that comes before any Start still
            // blocks later Starts.
            stopped = true;
            if (app is null) return;

            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
            // Clearing app makes a repeated Stop a no-op.
            app = null;
        }
    }

    private sealed class Service(RemoteDataFeedServer server) : RemoteDataFeedService.RemoteDataFeedServiceBase
    {
        public override Task<HeartbeatResponse> Heartbeat(HeartbeatRequest request, ServerCallContext context)
        {
            server.Heartbeat?.Invoke(server, new HeartbeatEventArgs(request.Status));
            // The reply echoes the request's status unchanged.
            return Task.FromResult(new HeartbeatResponse { Status = request.Status });
        }

        public override Task<InitialiseResponse> Initialise(InitialiseRequest request, ServerCallContext context)
        {
            // A fresh random key is created per call, and handlers and caller see the same value.
            var key = Guid.NewGuid().ToString();
            server.Initialise?.Invoke(server, new InitialiseEventArgs(key));
            return Task.FromResult(new InitialiseResponse { Key = key });
        }

        public override Task<InitialiseLicenceResponse> InitialiseLicence(InitialiseLicenceRequest request, ServerCallContext context)
        {
            server.InitialiseLicence?.Invoke(server, new InitialiseLicenceEventArgs(request.Licence));
            return Task.FromResult(new InitialiseLicenceResponse());
        }

        public override Task<InitialiseSessionResponse> InitialiseSession(InitialiseSessionRequest request, ServerCallContext context)
        {
            server.SessionStarted?.Invoke(server, new SessionStartedEventArgs(request.SessionKey, request.SessionType, request.DataSource));
            return Task.FromResult(new InitialiseSessionResponse());
        }

        public override Task<CloseSessionResponse> CloseSession(CloseSessionRequest request, ServerCallContext context)
        {
            server.SessionStopped?.Invoke(server, new SessionStoppedEventArgs(request.SessionKey, request.TelemetryMessagesSent));
            return Task.FromResult(new CloseSessionResponse());
        }

        public override Task<PublishTelemetryMessageResponse> PublishTelemetryMessage(PublishTelemetryMessageRequest request, ServerCallContext context)
        {
            server.TelemetryDataReceived?.Invoke(server, new TelemetryDataReceivedEventArgs(
                request.SessionKey, request.DataBufferHolder, request.SentTimeTickCountMs, request.CoverageCursorNs));
            return Task.FromResult(new PublishTelemetryMessageResponse());
        }

        public override async Task<PublishTelemetryMessagesResponse> PublishTelemetryMessages(
            IAsyncStreamReader<PublishTelemetryMessagesRequest> requestStream, ServerCallContext context)
        {
            // The loop ends when the client completes the stream. A cancelled call throws out of
            // MoveNext, so no response is returned.
            while (await requestStream.MoveNext(context.CancellationToken))
            {
                var request = requestStream.Current;
                // Every streamed message raises the same event as the unary call, so handlers
                // cannot tell the two paths apart.
                server.TelemetryDataReceived?.Invoke(server, new TelemetryDataReceivedEventArgs(
                    request.SessionKey, request.DataBufferHolder, request.SentTimeTickCountMs, request.CoverageCursorNs));
            }

            return new PublishTelemetryMessagesResponse();
        }

        public override Task<UpdateSessionIdentifierResponse> UpdateSessionIdentifier(UpdateSessionIdentifierRequest request, ServerCallContext context)
        {
            server.SessionIdentifierChanged?.Invoke(server, new SessionIdentifierChangedEventArgs(request.SessionKey, request.SessionIdentifier));
            return Task.FromResult(new UpdateSessionIdentifierResponse());
        }

        public override Task<UpdateSessionDetailsResponse> UpdateSessionDetails(UpdateSessionDetailsRequest request, ServerCallContext context)
        {
            server.SessionDetailsChanged?.Invoke(server, new SessionDetailsChangedEventArgs(request.SessionKey, request.Details));
            return Task.FromResult(new UpdateSessionDetailsResponse());
        }

        public override Task<AssociateSessionsResponse> AssociateSessions(AssociateSessionsRequest request, ServerCallContext context)
        {
            server.AssociateSessionsUpdated?.Invoke(server, new AssociateSessionsUpdatedEventArgs(
                request.ParentSessionKey, request.ChildSessionKey, request.AssociateName, request.AssociateGroup, request.AssociateVersion));
            return Task.FromResult(new AssociateSessionsResponse());
        }

        public override Task<ShutdownResponse> Shutdown(ShutdownRequest request, ServerCallContext context)
        {
            server.Shutdown?.Invoke(server, new ShutdownEventArgs(request.Reason));
            // This only raises the event and reports success; the server keeps listening.
            return Task.FromResult(new ShutdownResponse { Success = true });
        }
    }
}
