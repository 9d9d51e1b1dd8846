/*
 * Stores subscribers of T: Add and Remove take bare subscribers, while GetAll returns them paired
 * with names as SubscriberInfo.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Repositories;

public interface ISubscribersRepository<T>
{
    IReadOnlyList<SubscriberInfo<T>> GetAll();

    void Add(ISubscriber<T> subscriber);
    
    void Remove(ISubscriber<T> subscriber);
}
