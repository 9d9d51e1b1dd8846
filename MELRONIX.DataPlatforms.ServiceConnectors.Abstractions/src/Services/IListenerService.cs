/*
 * A service that reports incoming data of type T through DataReceived, using the same event type
 * as IListener<T>.
 */
using System;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.ServiceConnectors.Contracts;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services
{
    public interface IListenerService<T> : IService
    {
        event EventHandler<ReceivedDataEventArgs<T>> DataReceived;
    }
}
