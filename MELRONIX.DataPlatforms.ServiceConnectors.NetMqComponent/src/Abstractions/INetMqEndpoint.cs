/*
 * An endpoint that both publishes and listens for byte arrays, and exposes its NetMQ batching
 * settings plus the host and port it connects to or binds.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Config;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions
{
    public interface INetMqEndpoint: IPublishEndpoint<byte[]>, IListenerEndpoint<byte[]>
    {
        NetMqEndpointDetailConfig DetailConfig { get; }

        string Host { get; }

        string Port { get; }
    }
}
