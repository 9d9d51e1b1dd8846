using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.Tests.Core;

public class RepositoryAndFunctionsTests
{
    [Fact]
    public void Repository_gives_null_for_an_absent_key_and_removes_matching_keys()
    {
        var repository = new ThreadSafeInMemoryRepository<(string Session, uint Id), string>();
        repository.AddOrUpdate(("s1", 1), "a");
        repository.AddOrUpdate(("s1", 2), "b");
        repository.AddOrUpdate(("s2", 1), "c");
        // AddOrUpdate on an existing key replaces its value.
        repository.AddOrUpdate(("s1", 1), "a2");

        Assert.Null(repository.Get(("s3", 1)));
        Assert.Equal("a2", repository.Get(("s1", 1)));

        // Every key for s1 goes, and s2 stays untouched.
        repository.RemoveAllMatchingKeys(key => key.Session == "s1");

        Assert.Null(repository.Get(("s1", 1)));
        Assert.Null(repository.Get(("s1", 2)));
        Assert.Equal("c", repository.Get(("s2", 1)));
    }

    [Fact]
    public void ArrayFunctions_cut_the_array_like_SpanFunctions()
    {
        var functions = new ArrayFunctions<int>();
        int[] source = [0, 1, 2, 3, 4, 5, 6, 7, 8, 9];

        Assert.Equal([0, 1, 2], functions.Take(source, 3));
        Assert.Equal([7, 8, 9], functions.TakeLast(source, 3));
        Assert.Equal([8, 9], functions.Skip(source, 8));
        // Skips 1, then takes 7, giving 1 to 7.
        Assert.Equal([1, 2, 3, 4, 5, 6, 7], functions.SkipTake(source, 1, 7));
        Assert.True(functions.IsEmpty([]));
        // 8 + 7 = 15 is past the 10 items, so it throws rather than truncating.
        Assert.Throws<ArgumentOutOfRangeException>(() => functions.SkipTake(source, 8, 7));
    }

    [Fact]
    public async Task Batch_processor_flushes_by_size_and_by_time()
    {
        var batches = new List<IReadOnlyList<int>>();
        var timed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        using var cancellation = new CancellationTokenSource();
        var processor = new TimeAndSizeWindowBatchProcessor<int>(batch =>
        {
            // The lock is needed because the time-window flush can run on another thread.
            lock (batches) batches.Add(batch);
            // A one-item batch can only come from the time window here.
            if (batch.Count == 1) timed.TrySetResult();
            return Task.CompletedTask;
        }, cancellation, batchSize: 3, timeWindowSize: 200);

        processor.Add(1);
        processor.Add(2);
        processor.Add(3);
        // The third Add flushes by size before returning, so no wait is needed.
        Assert.Equal([1, 2, 3], batches.Single());

        processor.Add(4);
        await timed.Task.WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal([4], batches[1]);
        cancellation.Cancel();
    }
}
