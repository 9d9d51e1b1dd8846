using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Core.PrometheusMetrics;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Factories
{
    /// <summary>
    /// Counts each buffer's messages in and out under the buffer's name.
    /// </summary>
    public sealed class BufferMetricUpdaterFactory : IBufferMetricUpdaterFactory
    {
        public IBufferMetricUpdater Create(BufferMetricUpdaterCreationOption option) => new BufferMetricUpdater(option.Name);
    }
}
