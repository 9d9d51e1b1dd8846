/*
 * Adds typed reception to the listener lifecycle: DataReceived delivers ReceivedDataEventArgs
 * wrapping T, and ListenerTask exposes the task behind the listening.
 */
using System;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;
using MELRONIX.DataPlatforms.ServiceConnectors.Contracts;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

public interface IListener<T> : IListener
{
    event EventHandler<ReceivedDataEventArgs<T>> DataReceived;

    IListenerTask<T> ListenerTask { get; }
}
