using System.Net;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Caching;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Licensing;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Offloading;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Sequencing;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Listening;

/// <summary>
/// The RemoteDataFeed gRPC server the source sends to: Kestrel, HTTP/2 without TLS, on the feed
/// port of every address unless ListenAddress names one.
/// </summary>
public sealed class BroadcastListenerServer : IBroadcastListenerServer
{
    private readonly RemoteDataFeedRelayService service;
    private readonly ILogger logger;
    private WebApplication? app;

    public BroadcastListenerServer(
        ISequencer sequencer,
        ILicenceCoordinator licenceCoordinator,
        IControlCache controlCache,
        IOffloadObserver offloadObserver,
        ILogger logger)
    {
        this.logger = logger;
        // The one instance is registered as a singleton, so every call shares the same sequencer
        // and observers.
        service = new RemoteDataFeedRelayService(sequencer, licenceCoordinator, controlCache, offloadObserver, logger);
    }

    public IPAddress ListenAddress { get; set; } = IPAddress.Any;

    public void Start(int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.ConfigureKestrel(options =>
            options.Listen(ListenAddress, port, listen => listen.Protocols = HttpProtocols.Http2));
        builder.Services.AddGrpc();
        // The program's own host reports start and stop; this inner one stays quiet about them.
        builder.Services.Configure<ConsoleLifetimeOptions>(options => options.SuppressStatusMessages = true);
        builder.Services.AddSingleton(service);
        app = builder.Build();
        app.MapGrpcService<RemoteDataFeedRelayService>();
        // Blocks until the server is listening, so Start returns only once the feed can be taken;
        // a port already in use throws here.
        app.StartAsync().GetAwaiter().GetResult();
        logger.Info($"RemoteDataFeed listener on {ListenAddress}:{port}.");
    }

    public void Stop()
    {
        // Stop before Start, or a second Stop, does nothing.
        if (app is null)
        {
            return;
        }

        app.StopAsync().GetAwaiter().GetResult();
        app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        app = null;
        logger.Info("RemoteDataFeed listener stopped.");
    }
}
