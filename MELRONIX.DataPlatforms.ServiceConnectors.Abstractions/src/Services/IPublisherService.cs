/*
 * A service that publishes data of type T; T is contravariant.
 */
using MELRONIX.DataPlatforms.Abstractions.Services;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;

public interface IPublisherService<in T> : IService
{
    void Publish(T data);
}
