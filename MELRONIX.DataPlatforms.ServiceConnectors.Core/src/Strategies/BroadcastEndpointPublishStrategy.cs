/*
 * Sends each item to every endpoint in list order, and a failure at one endpoint does not stop
 * delivery to the rest.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core.Strategies;

public class BroadcastEndpointPublishStrategy<T>(
    ILogger logger,
    IReadOnlyList<IPublishEndpoint<T>> publishEndpoints,
    IConnectorPublisherMetricUpdater<T> connectorPublishMetricUpdater,
    string publisherType,
    IUnsuccessfulPublishMetricUpdater unsuccessfulPublishMetricUpdater
    ) : BasePublishStrategy<T>(logger, publishEndpoints, connectorPublishMetricUpdater, publisherType, unsuccessfulPublishMetricUpdater)
{
    public override void Publish(T data)
    {
        foreach (var connectorPublishEndpoint in PublishEndpoints)
        {
            // Each endpoint gets its own try block: an exception is counted against that endpoint
            // and logged, and the loop then moves on to the next endpoint.
            try
            {
                connectorPublishEndpoint.Publish(data);

                // Runs only after Publish returns without throwing, so a failed item is never
                // counted as published for that endpoint.
                ConnectorPublishMetricUpdater.Update(connectorPublishEndpoint.Name, data);
            }
            catch (Exception ex)
            {
                UnsuccessfulPublishMetricUpdater.Inc(connectorPublishEndpoint.Name);

                Logger.Error($"Error in publishing data to {connectorPublishEndpoint.Name} endpoint{Environment.NewLine} {ex}");
            }
        }
    }
}
