/*
 * Defines a bounded channel buffer that starts its consuming loop as soon as it is constructed. A
 * matching factory creates these buffers, all with the same fixed capacity and logger. Items
 * written to such a buffer therefore start flowing to handlers without any separate start call.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.Core;

public sealed class ChannelBoundedAutoStartBuffer<TItem> : BaseChannelBoundedBuffer<TItem>
{
  public ChannelBoundedAutoStartBuffer(ILogger logger, string name, int capacity, IBufferMetricUpdater? metricUpdater = null, IBufferConsumer<TItem>? bufferConsumer = null)
    : base(logger, name, capacity, metricUpdater, bufferConsumer)
  {
    // The returned task is discarded, so exceptions escaping the loop are not observed here.
    _ = Start();
  }
}

public sealed class ChannelBoundedAutoStartBufferFactory : IBufferFactory
{
  private readonly ILogger logger;
  private readonly int capacity;

  public ChannelBoundedAutoStartBufferFactory(ILogger logger, int capacity)
  {
    this.logger = logger;
    this.capacity = capacity;
  }

  public IBuffer<TItem> Create<TItem>(string name, IBufferMetricUpdater? metricUpdater = null)
  {
    // The raw configured capacity is logged; the base class raises values below 1 to 1.
    logger.Info($"channel bounded buffer '{name}': capacity={capacity}");
    return new ChannelBoundedAutoStartBuffer<TItem>(logger, name, capacity, metricUpdater);
  }
}
