/*
 * Decouples a pipeline stage through a buffer. ProcessAsync only writes the item into the buffer
 * and returns at once; the buffer later hands items to a consumer that forwards them to NextAsync.
 * The caller's await therefore finishes before downstream stages run, and downstream exceptions
 * are raised inside the consumer's Consume rather than in ProcessAsync.
 */
using MELRONIX.DataPlatforms.Abstractions;
using System;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Core.Pipelining.AsyncPipelining
{
    public class AsyncBufferNode<T> : AsyncNode<T, T>
    {
        private readonly IBuffer<T> buffer;

        public AsyncBufferNode(IBuffer<T> buffer, string name) : base(name)
        {
            this.buffer = buffer;
            // NextAsync is read when an item is consumed, not here, so it can be wired after
            // construction; items consumed while it is still null are dropped.
            this.buffer.SetConsumer(new AsyncBufferNodeConsumer<T>(async (item) =>
            {
                if (NextAsync != null)
                {
                    await NextAsync(item);
                }
            }));
        }

        public override ValueTask ProcessAsync(T input)
        {
            buffer.Write(input);
            return ValueTask.CompletedTask;
        }

        public bool IsEmpty()
        {
            return buffer.IsEmpty;
        }

        public long Count()
        {
            return buffer.Count;
        }

        /// <summary>
        /// Adapts a ValueTask-returning delegate to the Task-returning consumer interface the
        /// buffer expects.
        /// </summary>
        private sealed class AsyncBufferNodeConsumer<TConsume>(Func<TConsume, ValueTask> sendAsync) : IBufferConsumer<TConsume>
        {
            private readonly Func<TConsume, ValueTask> sendAsync = sendAsync;

            public async Task Consume(TConsume item)
            {
                await sendAsync(item);
            }
        }
    }
}
