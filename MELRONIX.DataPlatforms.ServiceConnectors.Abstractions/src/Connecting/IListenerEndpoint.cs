/*
 * A named endpoint that can be initiated, raises DataReceived carrying data of type T, and starts
 * listening under a cancellation token.
 */
using System;
using System.Threading;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

public interface IListenerEndpoint<T> : IEndPoint
{
    event EventHandler<T> DataReceived;

    void StartListening(CancellationToken token);
}
