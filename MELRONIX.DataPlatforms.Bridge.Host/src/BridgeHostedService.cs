using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;
using Microsoft.Extensions.Hosting;

namespace MELRONIX.DataPlatforms.Bridge.Host;

/// <summary>
/// Starts the metric updates, the services host (the metric collector's publisher, when configured) and the
/// RemoteDataFeed service on the configured port; a client's shutdown request stops the program.
/// </summary>
internal sealed class BridgeHostedService : IHostedService
{
    private readonly IRemoteDataFeedService remoteDataFeedService;
    private readonly IRemoteDatafeedServerListener listener;
    private readonly IServicesHost servicesHost;
    private readonly BridgeConfig config;
    private readonly ILogger logger;
    private readonly IHostApplicationLifetime lifetime;

    /// <param name="configurationPacketWriterService">Taken so that it is built, and writes configurations, before the first session.</param>
    public BridgeHostedService(
        IRemoteDataFeedService remoteDataFeedService,
        IRemoteDatafeedServerListener listener,
        ConfigurationPacketWriterService configurationPacketWriterService,
        IServicesHost servicesHost,
        BridgeConfig config,
        ILogger logger,
        IHostApplicationLifetime lifetime)
    {
        this.remoteDataFeedService = remoteDataFeedService;
        this.listener = listener;
        this.servicesHost = servicesHost;
        this.config = config;
        this.logger = logger;
        this.lifetime = lifetime;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        logger.Info("Starting bridge hosted service.");
        PrometheusMetricUpdater.Start();
        await servicesHost.InitiateAll();
        await servicesHost.StartAll();
        listener.ShutdownRequestedEventHandler += (_, _) => lifetime.StopApplication();
        remoteDataFeedService.Start(config.RemoteDataFeed.RemoteDataFeedPort.GetValueOrDefault(), listener);
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        logger.Info("Stopping bridge hosted service.");
        remoteDataFeedService.Stop();
        await servicesHost.StopAll();
    }
}
