/*
 * Node whose work is a delegate set at runtime. The builder's ToNode uses it to wrap a whole
 * chain: input goes to the chain head, and the chain's output is forwarded through the public
 * SendAsync.
 */
using System.Threading.Tasks;
using System;

namespace MELRONIX.DataPlatforms.Core.Pipelining.AsyncPipelining
{
    internal class AnonymousAsyncNode<TIn, TOut>(string name) : AsyncNode<TIn, TOut>(name)
    {
        public Func<TIn, ValueTask> OnProcessAsync { get; set; }

        public override async ValueTask ProcessAsync(TIn input)
        {
            // With no delegate set, input is accepted and ignored.
            if (OnProcessAsync != null)
            {
                await OnProcessAsync(input);
            }
        }

        // Expose SendAsync publicly for cross-node wiring
        public new ValueTask SendAsync(TOut output)
        {
            return base.SendAsync(output);
        }
    }
}
