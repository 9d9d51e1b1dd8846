/*
 * Receives each batch of byte frames drained from the shared buffer.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Abstractions
{
    public interface IBufferReader
    {
        void OnMessageReceived(IReadOnlyList<byte[]> messages);
    }
}
