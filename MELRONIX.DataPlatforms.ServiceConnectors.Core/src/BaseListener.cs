/*
 * Gates incoming data by a lifecycle state. Initiate subscribes to the listener task and sets
 * Initiated, Start runs the task with the provider's token, Pause and Resume switch between
 * Running and Paused, and Stop cancels the token. ProcessData drops data in None, Initiated or
 * Stopped, queues it while Paused, and while Running raises DataReceived and updates the listener
 * metric.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;
using MELRONIX.DataPlatforms.ServiceConnectors.Contracts;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class BaseListener<TData>(
    IConnectorListenerMetricUpdater<TData> connectorListenerMetricUpdater,
    IListenerTask<TData> listenerTask,
    ICancellationTokenProvider tokenProvider,
    string listenerType)
    : IListener<TData>
{
    /// <summary>
    /// Holds data that arrived while Paused, in arrival order, until Resume drains it.
    /// </summary>
    private readonly Queue<ReceivedDataEventArgs<TData>> receivedDataBytesQueue = [];
    private ListenerState state = ListenerState.None;

    public event EventHandler<ReceivedDataEventArgs<TData>>? DataReceived;

    public ListenerState State => state;

    public IListenerTask<TData> ListenerTask { get; } = listenerTask;

    public void Initiate()
    {
        ListenerTask.Initiate();
        ListenerTask.DataReceived += ListenerTask_DataReceived;
        connectorListenerMetricUpdater.Initiate(ListenerTask.ListenerEndpoint.Name, listenerType);
        state = ListenerState.Initiated;
    }

    public void Pause()
    {
        if (state != ListenerState.Running)
        {
            return;
        }

        state = ListenerState.Paused;
    }

    public void Resume()
    {
        if (state != ListenerState.Paused)
        {
            return;
        }

        // The queue is drained while the state is still Paused. Items arriving during the drain
        // are enqueued and picked up by the same loop before the state becomes Running.
        InvokeOnDataBytesExistInTheQueue();
        state = ListenerState.Running;
    }

    public void Start()
    {
        if (state != ListenerState.Initiated && state != ListenerState.Stopped)
        {
            return;
        }

        // Run returns before the state is set. Because ListenerTask.Run logs errors rather than
        // rethrowing them, a failed start still ends in Running.
        ListenerTask.Run(tokenProvider.Provide());
        state = ListenerState.Running;
    }

    public void Stop()
    {
        if (state != ListenerState.Running)
        {
            return;
        }

        // This cancels the provider's single token source; if the provider is shared among
        // listeners, every one of them holds that token.
        tokenProvider.Cancel();
        state = ListenerState.Stopped;
    }

    public void ProcessData(ReceivedDataEventArgs<TData> data)
    {
        switch (state)
        {
            case ListenerState.None:
            case ListenerState.Initiated:
            case ListenerState.Stopped:
                return;
            case ListenerState.Paused:
                EnqueueMessage(data);
                return;
            case ListenerState.Running:
                InvokeOnDataBytesReceived(data);
                return;
        }

        // Reached only for a state value outside the five named cases.
        throw new BusinessException("the listener state is invalid");
    }

    private void ListenerTask_DataReceived(object? sender, ReceivedDataEventArgs<TData> e)
    {
        ProcessData(e);
    }

    private void InvokeOnDataBytesReceived(ReceivedDataEventArgs<TData> data)
    {
        DataReceived?.Invoke(this, data);
        // This runs after the event, so a handler exception skips the metric update for that item.
        connectorListenerMetricUpdater.Update(data.EndpointName, data.Data);
    }

    private void InvokeOnDataBytesExistInTheQueue()
    {
        while (receivedDataBytesQueue.TryDequeue(out var queueData))
        {
            InvokeOnDataBytesReceived(queueData);
        }
    }

    private void EnqueueMessage(ReceivedDataEventArgs<TData> data)
    {
        receivedDataBytesQueue.Enqueue(data);
    }
}
