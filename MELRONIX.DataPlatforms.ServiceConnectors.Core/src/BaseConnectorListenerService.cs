/*
 * Connects one listener to a set of subscribers and runs it as a lifecycle-managed service. The
 * constructor hooks the listener's DataReceived, and each item is re-raised on this service's own
 * DataReceived and then handed to every subscriber in a cached list. The lifecycle overrides
 * forward to the listener. Subscribers live in a repository, and their cached snapshot is
 * refreshed on register, remove and start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Repositories;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;
using MELRONIX.DataPlatforms.ServiceConnectors.Contracts;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class BaseConnectorListenerService<TData> : Service, IListenerService<TData>
{
    private readonly ILogger logger;
    private readonly IDeliveryMetricUpdater deliveryMetricUpdater;
    private readonly ISubscribersRepository<TData> subscribersRepository;
    /// <summary>
    /// This is the snapshot TriggerSubscribers iterates. It is replaced, not edited, after each
    /// repository change, and it starts empty, so data arriving before any registration reaches
    /// nobody.
    /// </summary>
    private List<SubscriberInfo<TData>> subscribers = [];

    public BaseConnectorListenerService(
        string name,
        IListener<TData> listener,
        ILogger logger,
        IDeliveryMetricUpdater deliveryMetricUpdater)
        : base(name, logger)
    {
        this.logger = logger;
        this.deliveryMetricUpdater = deliveryMetricUpdater;
        Listener = listener;
        Listener.DataReceived += ListenerOnDataReceived;
        subscribersRepository = new SubscribersRepository<TData>();
    }

    public event EventHandler<ReceivedDataEventArgs<TData>>? DataReceived;

    public IListener<TData> Listener { get; }

    public void RegisterSubscriber(ISubscriber<TData> subscriber)
    {
        subscribersRepository.Add(subscriber);
        // The cast needs GetAll to return a List instance; any other collection type throws
        // InvalidCastException here.
        subscribers = (List<SubscriberInfo<TData>>)subscribersRepository.GetAll();
        // Subscribers are matched by reference, so the delivery metric is initiated under the name
        // the repository gave this exact subscriber object.
        var subscriberInfo =
            subscribers.FirstOrDefault(i => i.Subscriber == subscriber);
        if (subscriberInfo != null)
        {
            deliveryMetricUpdater.Initiate(subscriberInfo.Name);
        }

        logger.Info($"register subscriber of type {subscriber.GetType()}");
    }

    public void RemoveSubscriber(ISubscriber<TData> subscriber)
    {
        subscribersRepository.Remove(subscriber);
        subscribers = (List<SubscriberInfo<TData>>)subscribersRepository.GetAll();
        logger.Info($"remove subscriber of type {subscriber.GetType()}");
    }

    public void TriggerSubscribers(ReceivedDataEventArgs<TData> data)
    {
        // Each subscriber is isolated: an exception is logged and counted as a failed delivery,
        // and the loop moves on to the next one.
        foreach (var subscriberInfo in subscribers)
        {
            try
            {
                subscriberInfo.Subscriber.Do(data);
                deliveryMetricUpdater.Inc(subscriberInfo.Name, true);
            }
            catch (Exception e)
            {
                logger.Error($"error happened on call the subscription for subscriber {subscriberInfo.Name}{Environment.NewLine} {e}");
                deliveryMetricUpdater.Inc(subscriberInfo.Name, false);
            }
        }
    }

    protected override void Initiating()
    {
        Listener.Initiate();
    }

    protected override void Starting()
    {
        try
        {
            // Re-reading here picks up subscribers added before start. Failures from this step or
            // from the listener are logged and not rethrown.
            subscribers = (List<SubscriberInfo<TData>>)subscribersRepository.GetAll();
            Listener.Start();
        }
        catch (Exception e)
        {
            logger.Error($"error starting listener service:{Environment.NewLine}{e}");
        }
    }

    protected override void Stopping()
    {
        Listener.Stop();
    }

    protected override void Pausing()
    {
        Listener.Pause();
    }

    protected override void Restarting()
    {
        Listener.Stop();
        Listener.Start();
    }

    protected override void Resuming()
    {
        Listener.Resume();
    }

    private void ListenerOnDataReceived(object? sender, ReceivedDataEventArgs<TData> e)
    {
        // The event is raised before subscribers run, so an exception from an event handler
        // escapes before TriggerSubscribers is reached.
        DataReceived?.Invoke(this, e);
        TriggerSubscribers(e);
    }
}
