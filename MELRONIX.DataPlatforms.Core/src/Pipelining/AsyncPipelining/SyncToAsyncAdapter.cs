/*
 * Runs a synchronous node inside an async pipeline. On every call the adapter rewires the inner
 * node's bus and its Next so that output goes to this adapter's SendAsync, then runs Process on
 * the calling thread.
 */
using MELRONIX.DataPlatforms.Core.Pipelining.SyncPipelining;
using System;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Core.Pipelining.AsyncPipelining
{
    public class SyncToAsyncAdapter<TIn, TOut>(SyncNode<TIn, TOut> inner) : AsyncNode<TIn, TOut>($"Adapter[{inner.Name}]")
    {
        private readonly SyncNode<TIn, TOut> inner = inner;

        public override async ValueTask ProcessAsync(TIn input)
        {
            inner.Bus = Bus;
            // A downstream failure is published as a NodeExecutionFailedEvent under the adapter's
            // name with the output value and is not rethrown, so it does not reach the caller of
            // ProcessAsync through this path.
            inner.Next = async (outVal) =>
            {
                try
                {
                    await SendAsync(outVal);
                }
                catch (Exception e)
                {
                    Publish(new NodeExecutionFailedEvent(Name, e, outVal));
                }
            };

            // Synchronously run inner.Process()
            inner.Process(input);

            await Task.CompletedTask;
        }
    }
}
