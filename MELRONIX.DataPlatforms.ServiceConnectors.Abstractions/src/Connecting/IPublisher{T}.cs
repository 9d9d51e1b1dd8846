/*
 * Adds typed publishing to the publisher lifecycle, and exposes the publish task in use and the
 * current PublisherState; T is contravariant.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

public interface IPublisher<in T> : IPublisher
{
    void Publish(T data);

    IPublishTask<T> PublishTask { get; }

    PublisherState State { get; }
}
