using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.Streaming.Abstraction;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Direct;

/// <summary>
/// Creates the packet writer of a session key when it is first asked for, then hands out the same one.
/// </summary>
internal sealed class PacketWriterConnectorServiceRepository : IPacketWriterConnectorServiceRepository
{
    private readonly Func<string, IPacketWriterConnectorService> create;
    private readonly ConcurrentDictionary<string, IPacketWriterConnectorService> services = new();

    public PacketWriterConnectorServiceRepository(Func<string, IPacketWriterConnectorService> create)
    {
        this.create = create;
    }

    public IPacketWriterConnectorService Get(string sessionKey) => services.GetOrAdd(sessionKey, create);
}
