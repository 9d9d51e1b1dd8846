namespace MELRONIX.DataPlatforms.Core;

/// <summary>
/// Collects items and hands them to process when batchSize items wait or timeWindowSize
/// milliseconds have passed since the last hand-over, whichever comes first.
/// </summary>
public sealed class TimeAndSizeWindowBatchProcessor<T>
{
    private readonly Func<IReadOnlyList<T>, Task> process;
    private readonly CancellationTokenSource cancellationTokenSource;
    private readonly int batchSize;
    private readonly object sync = new();
    private List<T> items = [];

    public TimeAndSizeWindowBatchProcessor(Func<IReadOnlyList<T>, Task> process, CancellationTokenSource cancellationTokenSource,
        int batchSize, int timeWindowSize)
    {
        this.process = process;
        this.cancellationTokenSource = cancellationTokenSource;
        // Values below 1 are raised to 1. Example: batchSize 0 becomes 1, so every Add hands its
        // item over at once.
        this.batchSize = Math.Max(1, batchSize);
        // The timer loop runs unawaited in the background until the token is cancelled. Windows
        // below 1 ms are raised to 1 ms.
        _ = Task.Run(() => FlushPeriodically(TimeSpan.FromMilliseconds(Math.Max(1, timeWindowSize))));
    }

    public void Add(T item)
    {
        List<T>? batch = null;
        lock (sync)
        {
            items.Add(item);
            if (items.Count >= batchSize)
            {
                // The full list is handed over and replaced, so process owns it and later Adds
                // never touch it.
                batch = items;
                items = [];
            }
        }

        if (batch is not null)
        {
            // This runs outside the lock and blocks the calling thread, so it can overlap a timer
            // flush of another batch.
            process(batch).GetAwaiter().GetResult();
        }
    }

    private async Task FlushPeriodically(TimeSpan window)
    {
        using var timer = new PeriodicTimer(window);
        try
        {
            while (await timer.WaitForNextTickAsync(cancellationTokenSource.Token))
            {
                List<T> batch;
                lock (sync)
                {
                    // An empty window skips process rather than sending an empty batch.
                    if (items.Count == 0) continue;
                    batch = items;
                    items = [];
                }

                await process(batch);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }
}
