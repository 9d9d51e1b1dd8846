/*
 * Provides a bounded, thread-safe buffer in which many threads call Write and one background loop,
 * ConsumeAsync, drains the items. The loop raises ItemReady and then hands each item to the
 * optional consumer. When the channel is full, Write blocks the calling thread. A separate counter
 * tracks items written but not yet read. Stop cancels blocked writers and closes the channel. The
 * loop then drains whatever remains and ends.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Core;

public abstract class BaseChannelBoundedBuffer<TItem> : IBuffer<TItem>
{
  private readonly Channel<TItem> storageChannel;
  private readonly int capacity;
  private readonly ILogger logger;
  private readonly string name;
  private readonly IBufferMetricUpdater? metricUpdater;
  private readonly CancellationTokenSource cancellationTokenSource;
  private readonly CancellationToken cancellationToken;
  private long count = 0;
  private IBufferConsumer<TItem>? bufferConsumer;

  public event EventHandler<TItem>? ItemReady;

  protected BaseChannelBoundedBuffer(ILogger logger, string name, int capacity, IBufferMetricUpdater? metricUpdater = null, IBufferConsumer<TItem>? bufferConsumer = null)
  {
    this.logger = logger;
    this.name = name;
    this.metricUpdater = metricUpdater;
    this.bufferConsumer = bufferConsumer;
    // BoundedChannelOptions rejects a capacity below 1, so a requested 0 or -5 becomes 1.
    this.capacity = Math.Max(1, capacity);

    cancellationTokenSource = new CancellationTokenSource();
    cancellationToken = cancellationTokenSource.Token;

    // SingleReader matches the one ConsumeAsync loop. SingleWriter is false because Write may be
    // called from any number of threads at once.
    storageChannel = Channel.CreateBounded<TItem>(new BoundedChannelOptions(this.capacity)
    {
      FullMode = BoundedChannelFullMode.Wait,
      SingleReader = true,
      SingleWriter = false
    });
  }

  /// <summary>
  /// The count is raised only after a successful write and lowered as soon as the reader takes an
  /// item, before handlers run.
  /// </summary>
  public bool IsEmpty => Interlocked.Read(ref count) <= 0;
  public long Count => Interlocked.Read(ref count);

  public void SetConsumer(IBufferConsumer<TItem> consumer)
  {
    bufferConsumer = consumer;
  }

  public void Stop()
  {
    // Cancelling first wakes writers blocked in WriteAsync. Completing the writer then lets
    // ReadAllAsync finish once the items already queued are read.
    cancellationTokenSource.Cancel();
    storageChannel.Writer.TryComplete();
    cancellationTokenSource.Dispose();
  }

  public void Write(TItem item)
  {
    try
    {
      if (cancellationToken.IsCancellationRequested)
      {
        logger.Warning("Buffer stopped can not write the data");
        return;
      }

      // Bounded channel with FullMode=Wait blocks until space is available.
      // Fast path: TryWrite avoids async allocation when space is immediately available.
      if (!storageChannel.Writer.TryWrite(item))
      {
        // This blocks the calling thread until space frees up or Stop cancels the token.
        storageChannel.Writer.WriteAsync(item, cancellationToken).AsTask().GetAwaiter().GetResult();
      }

      // Failed or cancelled writes return through the catch blocks before this line, so they never
      // inflate Count or the input metric.
      Interlocked.Increment(ref count);
      metricUpdater?.IncInput(1);
    }
    catch (OperationCanceledException)
    {
      logger.Warning("Buffer stopped can not write the data");
    }
    catch (ChannelClosedException)
    {
      logger.Warning("Buffer stopped can not write the data");
    }
    catch (Exception e)
    {
      logger.Error($"can not write data to buffer. exception:{e}");
    }
  }

  public async Task ConsumeAsync()
  {
    try
    {
      // The loop ends only after the writer is completed and every queued item has been read.
      await foreach (var item in storageChannel.Reader.ReadAllAsync().ConfigureAwait(false))
      {
        Interlocked.Decrement(ref count);

        try
        {
          ItemReady?.Invoke(this, item);

          if (bufferConsumer is not null)
          {
            await bufferConsumer.Consume(item).ConfigureAwait(false);
          }

          metricUpdater?.IncOutput(1);
        }
        catch (Exception e)
        {
          logger.Error($"{name} buffer consuming exception {e}");
        }
      }
    }
    catch (OperationCanceledException)
    {
      logger.Debug("the buffer reading task stopped");
    }
  }

  protected Task Start()
  {
    logger.Debug($"The channel bounded {name}:{capacity} auto start buffer started");
    // Task.Run moves the whole loop onto the thread pool, so none of it runs on the caller's
    // thread.
    return Task.Run(async () => await ConsumeAsync());
  }
}
