/*
 * Handles received data of type T, passed in as ReceivedDataEventArgs, in Do.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Contracts;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;

public interface ISubscriber<T>
{
    void Do(ReceivedDataEventArgs<T> receivedData);
}
