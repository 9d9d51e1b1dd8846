/*
 * Pairs one received payload frame with its consumer's topic for MessagedReceived handlers.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Core
{
    [ExcludeFromCodeCoverage]
    internal class ReceivedItem
    {
        public readonly string Topic;
        public readonly byte[] Data;

        public ReceivedItem(string topic, byte[] data)
        {
            Topic = topic;
            Data = data;
        }
    }
}
