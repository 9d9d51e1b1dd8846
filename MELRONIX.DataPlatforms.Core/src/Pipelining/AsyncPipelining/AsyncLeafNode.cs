/*
 * Terminal async node that consumes input and has no output, so it has no NextAsync.
 */
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Core.Pipelining.AsyncPipelining
{
    public abstract class AsyncLeafNode<TIn> : NodeBase
    {
        public abstract ValueTask ProcessAsync(TIn input);
        protected AsyncLeafNode(string name = null) : base(name)
        {
        }
    }
}
