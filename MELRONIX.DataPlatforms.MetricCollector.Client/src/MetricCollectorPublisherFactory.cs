/*
 * Creates the named publisher service that carries metric bytes to the collector over NATS or
 * NetMQ. The factory only constructs a MetricCollectorPublisherService. When that service is
 * built, it creates an inner publisher from a ConnectorModule config chosen by the communication
 * type. It then forwards each lifecycle step and every Publish call to that inner publisher. Each
 * forwarded call catches its own exceptions and logs a warning before calling the base step. Only
 * a failed initiate discards the inner service, after which every later call does nothing.
 */
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;
using MELRONIX.DataPlatforms.ServiceConnectors.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent;
using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Config;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Config;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.MetricCollector.Contracts;

namespace MELRONIX.DataPlatforms.MetricCollector.Client;

internal class MetricCollectorPublisherFactory
{
    private readonly ILogger logger;

    private readonly ICancellationTokenProvider cancellationTokenProvider;

    public MetricCollectorPublisherFactory(ILogger logger, ICancellationTokenProvider cancellationTokenProvider)
    {
        this.logger = logger;
        this.cancellationTokenProvider = cancellationTokenProvider;
    }

    /// <summary>
    /// The default type is Nats, and the host and port are passed straight into the service's
    /// connector config.
    /// </summary>
    public Service Create(IServicesHost servicesHost, string host, int port,
        CommunicationType communicationType = CommunicationType.Nats)
    {
        var service = new MetricCollectorPublisherService(MetricCollectorProvider.PublisherServiceName,
            servicesHost,
            logger,
            communicationType,
            cancellationTokenProvider,
            host,
            port);

        return service;
    }
}

internal class MetricCollectorPublisherService(
    string name,
    IServicesHost servicesHost,
    ILogger logger,
    CommunicationType communicationType,
    ICancellationTokenProvider cancellationTokenProvider,
    string host,
    int port)
    : Service(name, logger), IPublisherService<byte[]>
{
    private readonly IServicesHost servicesHost = servicesHost;

    /// <summary>
    /// Nats selects the NATS config and endpoint factory, and NetMq selects the NetMQ ones. Only
    /// the first byte publisher the module creates is kept, and if it creates none the field stays
    /// null.
    /// </summary>
    private IPublisherService<byte[]>? service = new ConnectorModule<byte[]>()
        .CreateServices(communicationType == CommunicationType.Nats ? CreateNatsConfig(host, port, name) : CreateNetMqConfig(host, port, name), logger,
            cancellationTokenProvider,
            communicationType == CommunicationType.NetMq ? new NetMqEndpointFactory() : new NatsEndpointFactory())
        .OfType<IPublisherService<byte[]>>().FirstOrDefault();

    public void Publish(byte[] data)
    {
        try
        {
            // A null inner service, caused either by creation returning none or by a failed
            // initiate, makes publishing do nothing. Publish errors are logged and not rethrown.
            service?.Publish(data);
        }
        catch
        {
            Logger.Warning("can not publish metric info");
        }
    }

    protected override void Initiating()
    {
        try
        {
            service?.Initiate(servicesHost);
        }
        catch (Exception)
        {
            Logger.Warning("can not initiate metric collector publisher service");

            // Dropping the inner service here makes every later lifecycle call and Publish do
            // nothing, instead of repeating the same failure.
            service = null;
        }

        // The base step still runs after a caught failure.
        base.Initiating();
    }

    protected override void Restarting()
    {
        try
        {
            service?.Restart();
        }
        catch (Exception)
        {
            Logger.Warning("can not restart metric collector publisher service");
        }

        base.Restarting();
    }

    protected override void Pausing()
    {
        try
        {
            service?.Pause();
        }
        catch (Exception)
        {
            Logger.Warning("can not pause metric collector publisher service");
        }

        base.Pausing();
    }

    protected override void Resuming()
    {
        try
        {
            service?.Resume();
        }
        catch (Exception)
        {
            Logger.Warning("can not resume metric collector publisher service");
        }

        base.Resuming();
    }

    protected override void Starting()
    {
        try
        {
            service?.Start();
        }
        catch (Exception)
        {
            Logger.Warning("can not start metric collector publisher service");
        }

        base.Starting();
    }

    protected override void Stopping()
    {
        try
        {
            service?.Stop();
        }
        catch (Exception)
        {
            Logger.Warning("can not stop metric collector publisher service");
        }

        base.Stopping();
    }

    /// <summary>
    /// Builds a NATS module config with one publishing endpoint on the given host and port, no
    /// listeners, and a single-publish strategy. The port is passed as a string.
    /// </summary>
    private static ModuleCreationConfig CreateNatsConfig(string host, int port, string name)
    {
        var config = new ModuleCreationConfig(ModuleType.Nats,
            new[]
            {
                new PublishingServiceConfig(name,
                    new[]
                    {
                        new NetEndPointConfig("NatsMetricCollectorEndpoint", host, $"{port}",
                            new NatsEndpointDetailConfig("metric_collector")),
                    })
            },
            Array.Empty<ListeningServiceConfig>(),
            PublishStrategy.Single);

        return config;
    }

    /// <summary>
    /// Has the same shape as the NATS config but uses a NetMQ endpoint. Its numeric detail settings
    /// are fixed values passed through unchanged.
    /// </summary>
    private static ModuleCreationConfig CreateNetMqConfig(string host, int port, string name)
    {
        var config = new ModuleCreationConfig(ModuleType.NetMq,
            new[]
            {
                new PublishingServiceConfig(name,
                    new[]
                    {
                        new NetEndPointConfig(
                            "NetMqMetricCollectorEndpoint",
                            host, 
                            $"{port}",
                            new NetMqEndpointDetailConfig(
                                "metric_collector",
                                5, 
                                128,
                                1000000))
                    })
            },
            Array.Empty<ListeningServiceConfig>(),
            PublishStrategy.Single);

        return config;
    }
}
