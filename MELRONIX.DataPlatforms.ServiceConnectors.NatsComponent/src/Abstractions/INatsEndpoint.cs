/*
 * Describes one NATS endpoint that listens for and publishes raw byte payloads on a single
 * subject, and exposes its connection, host, port and detail settings to callers.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;


using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Config;
using NATS.Client;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Abstractions
{
    public interface INatsEndpoint : IListenerEndpoint<byte[]>, IPublishEndpoint<byte[]>, IEndPoint
    {
        IConnection Connection { get; }
        string Subject { get; }
        NatsEndpointDetailConfig DetailConfig { get; }
        string Host { get; }
        string Port { get; }
        string ToString();
    }
}
