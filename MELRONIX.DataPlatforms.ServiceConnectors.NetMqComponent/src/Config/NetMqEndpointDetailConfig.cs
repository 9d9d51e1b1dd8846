/*
 * Immutable settings for one NetMQ endpoint: the topic, how long and how large a batch may grow,
 * and the socket queue limit.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Config
{
    [ExcludeFromCodeCoverage]
    public class NetMqEndpointDetailConfig : IEndpointDetailConfig
    {
        /// <summary>
        /// These defaults apply only when an argument is omitted. An explicit null reaches the
        /// fallbacks in Publisher and Consumer instead, so a null batchMaxKb gives 512 KB rather
        /// than 128.
        /// </summary>
        public NetMqEndpointDetailConfig(string topic, int? batchMaxMs = 5, int? batchMaxKb = 128, int? queueMaxItem = 1000_000)
        {
            Topic = topic;
            BatchMaxMs = batchMaxMs;
            BatchMaxKb = batchMaxKb;
            QueueMaxItem = queueMaxItem;
        }

        public string Topic { get; }
        public int? BatchMaxMs { get; }
        public int? BatchMaxKb { get; }
        public int? QueueMaxItem { get; }
    }
}
