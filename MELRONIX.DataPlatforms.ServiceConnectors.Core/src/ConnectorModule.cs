/*
 * Builds one module's services from its creation config. For each publisher config it chains a
 * publish strategy, a PublishTask, a BasePublisher and a BaseConnectorPublisherService. For each
 * listener config it chains an endpoint from the factory, a ListenerTask, a BaseListener and a
 * BaseConnectorListenerService. All endpoints are created during this call, and the returned list
 * holds publishers first, then listeners.
 */
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;
using MELRONIX.DataPlatforms.ServiceConnectors.Core.Strategies;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class ConnectorModule<TData> : IConnectorModule<TData>
{
    public IEnumerable<IService> CreateServices(
        IModuleCreationConfig moduleCreationConfig,
        ILogger logger,
        ICancellationTokenProvider cancellationTokenProvider,
        IModuleEndpointFactory<TData> moduleEndpointFactory)
    {
        // ToList forces the Select, so every publish endpoint is built here, and a factory
        // exception escapes CreateServices before any listener is built.
        var publisherServices = moduleCreationConfig.PublisherServiceConfigs
            .Select(publisherServiceConfig =>
            new BaseConnectorPublisherService<TData>(
                publisherServiceConfig.ServiceName,
                new BasePublisher<TData>(
                    new PublishTask<TData>(CreatePublishStrategy(moduleCreationConfig, logger, moduleEndpointFactory, publisherServiceConfig))),
                logger))
            .Cast<IService>()
            .ToList();

        // Every listener receives the same cancellation token provider, so stopping any one of
        // them cancels the token all of them use. Each listener gets its own metric updaters, and
        // its listener type is the module type name.
        publisherServices.AddRange(moduleCreationConfig.ListenerServiceConfigs
            .Select(listenerServiceConfig =>
                new BaseConnectorListenerService<TData>(
                    listenerServiceConfig.ServiceName,
                    new BaseListener<TData>(
                        new ConnectorListenerMetricUpdater<TData>(),
                        new ListenerTask<TData>(
                            logger,
                            moduleEndpointFactory.CreateListenEndpoint(
                                logger,
                                listenerServiceConfig.EndPointConfigs)),
                        cancellationTokenProvider,
                        moduleCreationConfig.ModuleType.ToString()),
                    logger,
                    new DeliveryMetricUpdater<TData>())));

        return publisherServices;
    }

    private static IPublishStrategy<TData> CreatePublishStrategy(
        IModuleCreationConfig moduleCreationConfig,
        ILogger logger,
        IByteArrayPublisherEndpointFactory<TData> moduleEndpointFactory,
        IPublisherServiceConfig publisherServiceConfig)
    {
        // The strategy kind is module-wide: every publisher service in the module uses the same
        // kind. Each still gets its own endpoint, built from that service's endpoint configs, and
        // fresh metric updaters.
        switch (moduleCreationConfig.PublishStrategy)
        {
            case PublishStrategy.Single:
                return new SingleEndpointPublishStrategy<TData>(
                    logger,
                    moduleEndpointFactory.CreatePublishEndpoint(logger, publisherServiceConfig.EndPointConfigs),
                    new ConnectorPublisherMetricUpdater<TData>(),
                    moduleCreationConfig.ModuleType.ToString(),
                    new UnsuccessfulPublishMetricUpdater<TData>());
            case PublishStrategy.RoundRobin:
                return new RoundRobinEndpointPublishStrategy<TData>(logger,
                    moduleEndpointFactory.CreatePublishEndpoint(logger, publisherServiceConfig.EndPointConfigs),
                    new ConnectorPublisherMetricUpdater<TData>(),
                    moduleCreationConfig.ModuleType.ToString(),
                    new UnsuccessfulPublishMetricUpdater<TData>());
            case PublishStrategy.Broadcast:
                return new BroadcastEndpointPublishStrategy<TData>(logger,
                    moduleEndpointFactory.CreatePublishEndpoint(logger, publisherServiceConfig.EndPointConfigs),
                    new ConnectorPublisherMetricUpdater<TData>(),
                    moduleCreationConfig.ModuleType.ToString(),
                    new UnsuccessfulPublishMetricUpdater<TData>());
        }

        // Any strategy value other than Single, RoundRobin or Broadcast ends here and aborts the
        // whole service build.
        throw new BusinessException("the defined strategy is invalid.");
    }
}
