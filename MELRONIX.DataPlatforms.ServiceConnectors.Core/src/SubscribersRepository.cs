/*
 * Keeps an in-memory list of subscribers, each paired with a display name, and holds each instance
 * at most once.
 */
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Repositories;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class SubscribersRepository<TData> : ISubscribersRepository<TData>
{
    public void Add(ISubscriber<TData> subscriber)
    {
        // Adding the same instance again is ignored, because the interface-typed comparison checks
        // references.
        if (subscribers.Any(i => i.Subscriber == subscriber))
        {
            return;
        }

        // A subscriber that is also a service is named by its service Name. Any other subscriber
        // is named by its runtime class name.
        if (subscriber is IService service)
        {
            subscribers.Add(new SubscriberInfo<TData>(service.Name, subscriber));
        }
        else
        {
            subscribers.Add(new SubscriberInfo<TData>(subscriber.GetType().Name, subscriber));
        }
    }

    public IReadOnlyList<SubscriberInfo<TData>> GetAll()
    {
        // Returns the live list itself, so later Add or Remove calls show through it.
        return subscribers;
    }

    public void Remove(ISubscriber<TData> subscriber)
    {
        // Removing a subscriber that was never added does nothing.
        var search = subscribers.FirstOrDefault(i => i.Subscriber == subscriber);

        if (search == null)
        {
            return;
        }

        subscribers.Remove(search);
    }

    private readonly List<SubscriberInfo<TData>> subscribers = new();
}
