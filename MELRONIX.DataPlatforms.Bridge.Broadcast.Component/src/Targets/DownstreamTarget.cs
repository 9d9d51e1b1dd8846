using System.Diagnostics;
using System.Threading.Channels;
using MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Wal;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Targets;

/// <summary>
/// What every target shares: its own queue of the records just sequenced, its cursor in the offset
/// store, and one loop that connects, replays the log from the cursor, then forwards the queue,
/// waiting as the retry policy says after each failure. The log is the truth: a record the full
/// queue refused, or one that failed to send, is read back from the log after the cursor. Records
/// of sessions in their offload phase are forwarded, or dropped when OffloadProcessing is off.
/// </summary>
public abstract class DownstreamTarget : IDownstreamTarget
{
    /// <summary>
    /// Sent records that wait for an acknowledgement before it is asked for.
    /// </summary>
    private const int MaxUnacknowledged = 1024;

    private readonly DownstreamTargetOptions options;
    private readonly Channel<WalRecord> queue;
    private CancellationTokenSource? cancellation;
    private Task? loop;
    private volatile bool overflowed;
    private long sentGsn;
    private int unacknowledged;

    protected DownstreamTarget(DownstreamTargetOptions options)
    {
        this.options = options;
        queue = Channel.CreateBounded<WalRecord>(new BoundedChannelOptions(options.QueueCapacity) { SingleReader = true });
    }

    public string Name => options.Name;

    public long CursorGsn => options.OffsetStore.Get(options.Name);

    protected IWriteAheadLog Wal => options.Wal;

    /// <summary>
    /// Whether records sent are still waiting for their acknowledgement (see FlushAsync).
    /// </summary>
    protected virtual bool Pending => false;

    public virtual void Start()
    {
        cancellation = new CancellationTokenSource();
        var token = cancellation.Token;
        loop = Task.Run(() => RunAsync(token));
    }

    public virtual void Stop()
    {
        cancellation?.Cancel();
        loop?.Wait();
        cancellation?.Dispose();
        cancellation = null;
        options.Metrics.TargetUp(Name, false);
        options.OffsetStore.Flush();
    }

    public virtual void Enqueue(WalRecord record)
    {
        if (!queue.Writer.TryWrite(record))
        {
            overflowed = true;
        }
    }

    /// <summary>
    /// Opens the connection; throws when the target can't be reached.
    /// </summary>
    protected abstract Task ConnectAsync(CancellationToken token);

    protected abstract Task SendAsync(WalRecord record, CancellationToken token);

    /// <summary>
    /// Waits until every record sent is acknowledged.
    /// </summary>
    protected virtual Task FlushAsync(CancellationToken token) => Task.CompletedTask;

    protected abstract void Disconnect();

    private async Task RunAsync(CancellationToken token)
    {
        var attempt = 0;
        var connected = false;
        while (!token.IsCancellationRequested)
        {
            try
            {
                sentGsn = CursorGsn;
                unacknowledged = 0;
                await ConnectAsync(token);
                options.Metrics.TargetUp(Name, true);
                if (connected)
                {
                    options.Metrics.Reconnected(Name);
                }

                connected = true;
                attempt = 0;
                options.Logger.Info($"Target {Name} connected at GSN {sentGsn}.");
                await ReplayAsync(token);
                await ForwardQueueAsync(token);
            }
            catch (Exception) when (token.IsCancellationRequested)
            {
            }
            catch (Exception exception)
            {
                options.Metrics.TargetUp(Name, false);
                Disconnect();
                var delay = options.RetryPolicy.GetDelay(attempt++);
                options.Logger.Warning($"Target {Name} failed at GSN {CursorGsn}: {exception.Message}; retry {attempt} in {delay.TotalMilliseconds:0} ms.");
                try
                {
                    await Task.Delay(delay, token);
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        Disconnect();
    }

    private async Task ReplayAsync(CancellationToken token)
    {
        long count = 0;
        foreach (var record in options.Wal.ReadFrom(sentGsn + 1))
        {
            await ForwardAsync(record, token);
            count++;
        }

        await AcknowledgeAsync(token);
        if (count > 0)
        {
            options.Metrics.ReplayRecorded(Name, count);
            options.Logger.Info($"Target {Name}: {count} record(s) replayed from the log up to GSN {sentGsn}.");
        }
    }

    private async Task ForwardQueueAsync(CancellationToken token)
    {
        while (true)
        {
            while (queue.Reader.TryRead(out var record))
            {
                // A gap means the full queue refused records: they are read back from the log.
                if (record.Gsn > sentGsn + 1)
                {
                    await ReplayAsync(token);
                }

                if (record.Gsn > sentGsn)
                {
                    await ForwardAsync(record, token);
                }
            }

            if (overflowed)
            {
                overflowed = false;
                await ReplayAsync(token);
                continue;
            }

            await AcknowledgeAsync(token);
            await queue.Reader.WaitToReadAsync(token);
        }
    }

    private async Task ForwardAsync(WalRecord record, CancellationToken token)
    {
        if (record.Offload && !options.OffloadProcessing)
        {
            options.Metrics.OffloadDropped(Name);
        }
        else
        {
            var started = Stopwatch.GetTimestamp();
            await SendAsync(record, token);
            options.Metrics.Forwarded(Name, Stopwatch.GetElapsedTime(started).TotalSeconds);
        }

        sentGsn = record.Gsn;
        if (!Pending)
        {
            Commit();
        }
        else if (++unacknowledged >= MaxUnacknowledged)
        {
            await AcknowledgeAsync(token);
        }
    }

    private async Task AcknowledgeAsync(CancellationToken token)
    {
        await FlushAsync(token);
        Commit();
    }

    private void Commit()
    {
        unacknowledged = 0;
        if (sentGsn != CursorGsn)
        {
            options.OffsetStore.Set(Name, sentGsn);
            options.Metrics.CursorAdvanced(Name, sentGsn);
        }
    }
}
