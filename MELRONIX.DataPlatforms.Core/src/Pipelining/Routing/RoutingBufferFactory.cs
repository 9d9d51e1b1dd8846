/*
 * Creates the per-lane buffers for a routing node. Each buffer is named from the factory name and
 * the lane index, so name ingest and index 2 give ingest_2, and each gets its own metric updater
 * under that name.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Core.PrometheusMetrics;

namespace MELRONIX.DataPlatforms.Core.Pipelining.Routing
{
    public class RoutingBufferFactory(ILogger logger, string name, int bufferLength = 0) : IRoutingBufferFactory
    {
        private readonly ILogger logger = logger;
        private readonly string name = name;
        private readonly int bufferLength = bufferLength;

        public IBuffer<T> Create<T>(int index)
        {
            string bufferName = $"{name}_{index}";

            // A positive length selects the bounded channel buffer with that capacity; zero, which
            // is the default, or a negative value selects AutoStartBuffer instead.
            if (bufferLength > 0)
            {
                var buffer = new ChannelBoundedAutoStartBuffer<T>(logger, bufferName, bufferLength, new BufferMetricUpdater(bufferName));
                return buffer;
            }
            else
            {
                AutoStartBuffer<T> buffer = new(logger, bufferName, new BufferMetricUpdater(bufferName));
                return buffer;
            }
        }
    }
}
