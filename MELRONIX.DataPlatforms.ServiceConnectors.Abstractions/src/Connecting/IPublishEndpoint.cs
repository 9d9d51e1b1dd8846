/*
 * An endpoint that accepts data of type T to publish; because T is contravariant, an endpoint for
 * a base type also serves derived types.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

public interface IPublishEndpoint<in T> : IEndPoint
{
    void Publish(T data);
}
