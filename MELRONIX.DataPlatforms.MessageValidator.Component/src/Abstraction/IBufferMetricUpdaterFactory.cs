namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using MELRONIX.DataPlatforms.Abstractions;

    /// <summary>
    /// Creates the metric updater of one named buffer.
    /// </summary>
    public interface IBufferMetricUpdaterFactory : IFactory<BufferMetricUpdaterCreationOption, IBufferMetricUpdater>
    {
    }
}
