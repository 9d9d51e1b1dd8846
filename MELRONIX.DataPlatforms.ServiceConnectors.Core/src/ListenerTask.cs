/*
 * Adapts one listener endpoint to the listener side. It subscribes to the endpoint in the
 * constructor, wraps each raw item with the endpoint name cached at construction, and re-raises
 * it. Initiate and Run forward to the endpoint, and errors from Run are logged instead of thrown.
 */
using System;
using System.Threading;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;
using MELRONIX.DataPlatforms.ServiceConnectors.Contracts;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class ListenerTask<T> : IListenerTask<T>
{
    private readonly ILogger logger;
    private readonly IListenerEndpoint<T> listenerEndpoint;
    private readonly string endpointName;

    public ListenerTask(ILogger logger, IListenerEndpoint<T> listenerEndpoint)
    {
        this.logger = logger;
        this.listenerEndpoint = listenerEndpoint;
        this.listenerEndpoint.DataReceived += ListenerEndpoint_DataReceived;
        // The name is read once, so every wrapped item carries the name the endpoint had at
        // construction.
        endpointName = this.listenerEndpoint.Name;
    }

    public event EventHandler<ReceivedDataEventArgs<T>>? DataReceived;

    public IListenerEndpoint<T> ListenerEndpoint => listenerEndpoint;

    public void Initiate()
    {
        ListenerEndpoint.Initiate();
    }

    public void Run(CancellationToken token)
    {
        try
        {
            ListenerEndpoint.StartListening(token);
        }
        catch (Exception e)
        {
            logger.Error($"Error in start listening to {ListenerEndpoint.Name} endpoint{Environment.NewLine} {e}");
        }
    }

    private void ListenerEndpoint_DataReceived(object? sender, T e)
    {
        try
        {
            // This catch is where exceptions thrown by handlers further down the chain stop; they
            // are logged and never reach the endpoint.
            DataReceived?.Invoke(this, new ReceivedDataEventArgs<T>(endpointName, e));
        }
        catch (Exception exception)
        {
            logger.Error($"Error in message received invoke in {ListenerEndpoint.Name} endpoint{Environment.NewLine} {exception}");
        }
    }
}
