using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.Tests.Core;

public class BufferTests
{
    private sealed class CollectingConsumer(int expected) : IBufferConsumer<int>
    {
        public List<int> Items { get; } = [];

        /// <summary>
        /// Continuations run asynchronously so the awaiting test does not run inline inside
        /// Consume.
        /// </summary>
        public TaskCompletionSource Done { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public Task Consume(int item)
        {
            Items.Add(item);
            // Done completes once the count reaches expected. TrySetResult ignores later calls.
            if (Items.Count == expected) Done.TrySetResult();
            return Task.CompletedTask;
        }
    }

    [Fact]
    public async Task AutoStartBuffer_hands_items_on_in_order()
    {
        var consumer = new CollectingConsumer(100);
        var buffer = new AutoStartBuffer<int>(new TestLogger(), "auto", consumer: consumer);

        for (var i = 0; i < 100; i++) buffer.Write(i);

        await consumer.Done.Task.WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal(Enumerable.Range(0, 100), consumer.Items);
        buffer.Stop();
    }

    [Fact]
    public async Task RunnableBuffer_keeps_items_until_Run_and_a_second_Run_is_harmless()
    {
        var consumer = new CollectingConsumer(4);
        var buffer = new RunnableBuffer<int>(new TestLogger(), "runnable", consumer: consumer);
        buffer.Write(1);
        buffer.Write(2);

        // The pause gives a wrongly started consumer time to show. The items must still be held.
        await Task.Delay(100);
        Assert.Empty(consumer.Items);
        Assert.Equal(2, buffer.Count);

        buffer.Run();
        // The second Run must not start a second consumer or deliver any item twice.
        buffer.Run();
        buffer.Write(3);
        buffer.Write(4);

        await consumer.Done.Task.WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal([1, 2, 3, 4], consumer.Items);
        Assert.True(buffer.IsEmpty);
    }
}
