/*
 * Wraps a listener endpoint with Initiate and a token-driven Run, and raises DataReceived with the
 * same event arguments that IListener<T> exposes.
 */
using System;
using System.Threading;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Contracts;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;

public interface IListenerTask<T>
{
    event EventHandler<ReceivedDataEventArgs<T>> DataReceived;
    
    IListenerEndpoint<T> ListenerEndpoint { get; }
    
    void Initiate();
    
    void Run(CancellationToken token);
}
