/*
 * Pairs a subscriber with a name; the primary constructor fixes both in public readonly fields.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Repositories;

public class SubscriberInfo<TData>(string name, ISubscriber<TData> subscriber)
{
    public readonly string Name = name;
    
    public readonly ISubscriber<TData> Subscriber = subscriber;
}
