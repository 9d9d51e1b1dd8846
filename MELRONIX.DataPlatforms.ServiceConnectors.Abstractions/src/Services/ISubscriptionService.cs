/*
 * A service whose set of subscribers changes as ISubscriber instances of T are registered and
 * removed.
 */
using MELRONIX.DataPlatforms.Abstractions.Services;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;

public interface ISubscriptionService<T> : IService
{
    void RegisterSubscriber(ISubscriber<T> subscriber);

    void RemoveSubscriber(ISubscriber<T> subscriber);
}
