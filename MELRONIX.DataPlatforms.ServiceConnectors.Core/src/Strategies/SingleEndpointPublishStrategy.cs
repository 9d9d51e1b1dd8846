/*
 * Publishes every item to the first endpoint in the list only. Any further endpoints are still
 * started and given metrics by the base Initiate, but they never receive data.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core.Strategies;

public class SingleEndpointPublishStrategy<T>(
    ILogger logger,
    IReadOnlyList<IPublishEndpoint<T>> publishEndpointsBackfield,
    IConnectorPublisherMetricUpdater<T> connectorPublishMetricUpdater,
    string publisherType,
    IUnsuccessfulPublishMetricUpdater unsuccessfulPublishMetricUpdater
    ) : BasePublishStrategy<T>(logger, publishEndpointsBackfield, connectorPublishMetricUpdater, publisherType, unsuccessfulPublishMetricUpdater)
{
    /// <summary>
    /// Both fields are filled in AfterInitiating. Before Initiate runs they are null, and the
    /// fallback names in Publish are used instead.
    /// </summary>
    private IPublishEndpoint<T> publishEndpoint;
    private string endpointName;

    public override void Publish(T data)
    {
        try
        {
            publishEndpoint?.Publish(data);

            ConnectorPublishMetricUpdater.Update(endpointName ?? "unknown-publish-endpoint", data);
        }
        catch (Exception ex)
        {
            UnsuccessfulPublishMetricUpdater.Inc(publishEndpoint?.Name ?? "unknown");

            Logger.Error($"Error in publishing data to {publishEndpoint?.Name} endpoint{Environment.NewLine} {ex}");
        }
    }

    protected override void AfterInitiating()
    {
        // Needs at least one endpoint: with an empty list, the indexer throws here during
        // Initiate.
        publishEndpoint = PublishEndpoints[0];
        endpointName = publishEndpoint.Name;

        base.AfterInitiating();
    }
}
