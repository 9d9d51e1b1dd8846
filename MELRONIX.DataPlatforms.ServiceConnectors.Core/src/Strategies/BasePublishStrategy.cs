/*
 * Holds the endpoints, logger and two metric updaters that every publish strategy shares, and
 * prepares them before any publishing happens. Initiate starts each endpoint and registers both
 * metrics under that endpoint's name. It then calls AfterInitiating, so a subclass can cache
 * values taken from the endpoint list. Each subclass decides in Publish which endpoints receive an
 * item.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core.Strategies;

public abstract class BasePublishStrategy<T> : IPublishStrategy<T>
{
    protected readonly ILogger Logger;
    protected readonly IConnectorPublisherMetricUpdater<T> ConnectorPublishMetricUpdater;
    protected readonly IUnsuccessfulPublishMetricUpdater UnsuccessfulPublishMetricUpdater;
    /// <summary>
    /// Only used as the second argument when each endpoint's publish metric is initiated.
    /// </summary>
    private readonly string publisherType;

    protected BasePublishStrategy(
        ILogger logger,
        IReadOnlyList<IPublishEndpoint<T>> publishEndpointsBackfield,
        IConnectorPublisherMetricUpdater<T> connectorPublishMetricUpdater,
        string publisherType,
        IUnsuccessfulPublishMetricUpdater unsuccessfulPublishMetricUpdater
        )
    {
        PublishEndpoints = publishEndpointsBackfield;
        Logger = logger;
        ConnectorPublishMetricUpdater = connectorPublishMetricUpdater;
        this.publisherType = publisherType;
        UnsuccessfulPublishMetricUpdater = unsuccessfulPublishMetricUpdater;
    }

    public IReadOnlyList<IPublishEndpoint<T>> PublishEndpoints { get; }

    public void Initiate()
    {
        foreach (var connectorPublishEndpoint in PublishEndpoints)
        {
            connectorPublishEndpoint.Initiate();

            ConnectorPublishMetricUpdater.Initiate(connectorPublishEndpoint.Name, publisherType);

            UnsuccessfulPublishMetricUpdater.Initiate(connectorPublishEndpoint.Name);
        }

        // Runs after the loop, so a subclass override sees every endpoint already started and
        // registered.
        AfterInitiating();
    }

    protected virtual void AfterInitiating()
    {
    }

    public abstract void Publish(T data);
}
