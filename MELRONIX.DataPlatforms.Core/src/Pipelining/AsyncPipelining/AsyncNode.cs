/*
 * Base for async stages with one input and one output type; a stage pushes results downstream
 * through SendAsync, which calls whatever NextAsync delegate the builder wired in.
 */
using System.Threading.Tasks;
using System;

namespace MELRONIX.DataPlatforms.Core.Pipelining.AsyncPipelining
{
    public abstract class AsyncNode<TIn, TOut> : NodeBase
    {
        public abstract ValueTask ProcessAsync(TIn input);

        // Dynamically assigned downstream “next delegate”
        public Func<TOut, ValueTask> NextAsync { get; set; }

        protected AsyncNode(string name = null) : base(name)
        {
        }

        /// <summary>
        /// With no NextAsync set, this returns a completed default ValueTask, so the output is
        /// dropped rather than failing.
        /// </summary>
        protected ValueTask SendAsync(TOut output)
        {
            return NextAsync?.Invoke(output) ?? default;
        }
    }
}
