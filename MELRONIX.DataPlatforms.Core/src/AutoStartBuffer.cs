using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.Core;

/// <summary>
/// Reads from the moment it is made.
/// </summary>
public sealed class AutoStartBuffer<TItem> : BaseChannelBoundedBuffer<TItem>
{
    public AutoStartBuffer(ILogger logger, string name, IBufferMetricUpdater? metricUpdater = null, IBufferConsumer<TItem>? consumer = null)
        : base(logger, name, int.MaxValue, metricUpdater, consumer)
    {
        _ = Start();
    }
}

/// <summary>
/// Keeps what is written until Run is called; a second Run does nothing.
/// </summary>
public sealed class RunnableBuffer<TItem> : BaseChannelBoundedBuffer<TItem>, IRunnableBuffer<TItem>
{
    private int running;

    public RunnableBuffer(ILogger logger, string name, IBufferMetricUpdater? metricUpdater = null, IBufferConsumer<TItem>? consumer = null)
        : base(logger, name, int.MaxValue, metricUpdater, consumer)
    {
    }

    public void Run()
    {
        if (Interlocked.Exchange(ref running, 1) == 0)
        {
            _ = Start();
        }
    }
}
