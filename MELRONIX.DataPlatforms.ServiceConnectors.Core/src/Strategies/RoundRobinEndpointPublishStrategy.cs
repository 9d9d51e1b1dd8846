/*
 * Sends each item to exactly one endpoint, taking the endpoints in turn and wrapping back to the
 * start. A failure is counted and logged, and the item is not retried on another endpoint.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core.Strategies;

public class RoundRobinEndpointPublishStrategy<T>(
    ILogger logger,
    IReadOnlyList<IPublishEndpoint<T>> publishEndpoints,
    IConnectorPublisherMetricUpdater<T> connectorPublishMetricUpdater,
    string publisherType,
    IUnsuccessfulPublishMetricUpdater unsuccessfulPublishMetricUpdater
    ) : BasePublishStrategy<T>(logger, publishEndpoints, connectorPublishMetricUpdater, publisherType, unsuccessfulPublishMetricUpdater)
{
    private int numberOfEndpoints;
    /// <summary>
    /// Starts at -1 so that the first Publish lands on index 0.
    /// </summary>
    private int currentIndex = -1;

    public override void Publish(T data)
    {
        // With three endpoints the indices run 0, 1, 2, 0, 1 and so on. numberOfEndpoints is set
        // only in AfterInitiating, so Initiate must run before Publish.
        currentIndex = (currentIndex + 1) % numberOfEndpoints;

        var currentPublisher = PublishEndpoints[currentIndex];

        try
        {
            currentPublisher.Publish(data);

            ConnectorPublishMetricUpdater.Update(currentPublisher.Name, data);
        }
        catch (Exception ex)
        {
            UnsuccessfulPublishMetricUpdater.Inc(currentPublisher.Name);

            Logger.Error($"Error in publishing data to {currentPublisher.Name} endpoint{Environment.NewLine} {ex}");
        }
    }


    protected override void AfterInitiating()
    {
        // The endpoint count is read once at initiation and reused for every later Publish call.
        numberOfEndpoints = PublishEndpoints?.Count ?? 0;

        base.AfterInitiating();
    }
}
