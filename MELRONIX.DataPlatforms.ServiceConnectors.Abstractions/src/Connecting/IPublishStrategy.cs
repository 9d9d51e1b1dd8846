/*
 * Holds a read-only list of publish endpoints and exposes Publish, through which the strategy
 * sends data to them.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

public interface IPublishStrategy<in T>
{
    IReadOnlyList<IPublishEndpoint<T>> PublishEndpoints { get; }
    
    void Initiate();

    void Publish(T data);
}
