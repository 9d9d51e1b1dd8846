/*
 * Builds an async pipeline as a chain of delegates. Head is the entry delegate of the whole chain,
 * and Attach installs the delegate that receives output from the current tail. Each Then wraps a
 * node, attaches it, and returns a new builder whose Attach sets that node's NextAsync, so stages
 * are linked in the order the fluent calls are made. Broadcast, ConsistentHash and ThenLeaf close
 * the chain and return an executor sharing Head, Root and the bus, while Tail grows a PipelineMap
 * tree that records the layout.
 */
using MELRONIX.DataPlatforms.Abstractions;
using System;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Core.Pipelining.AsyncPipelining
{
    public class AsyncPipelineBuilder<TStart, TCurrent>
    {
        protected readonly Func<TStart, ValueTask> Head;
        /// <summary>
        /// On builders returned by Then, this assigns the node's NextAsync, so a second call
        /// replaces the first link.
        /// </summary>
        protected readonly Action<Func<TCurrent, ValueTask>> Attach;
        internal IMessageBus Bus { get; }
        public void Subscribe<T>(Action<T> handler) => Bus.Subscribe(handler);
        public void Unsubscribe<T>(Action<T> handler) => Bus.Unsubscribe(handler);
        public void Publish<T>(T message) => Bus.Publish(message);

        public PipelineMap Root { get; }
        public PipelineMap Tail { get; }

        internal AsyncPipelineBuilder(
            Func<TStart, ValueTask> h,
            Action<Func<TCurrent, ValueTask>> a,
            IMessageBus b,
            PipelineMap r,
            PipelineMap t)
        {
            Head = h;
            Attach = a;
            Bus = b;
            Root = r;
            Tail = t;
        }

        public AsyncPipelineBuilder<TStart, TOut> Then<TOut>(AsyncNode<TCurrent, TOut> node)
        {
            node.Bus = Bus;
            var newTail = new PipelineMap(node.Name);
            Tail.Children.Add(newTail);

            // The wrapper publishes a NodeExecutionFailedEvent with the node name, exception and
            // input, then rethrows so the failure reaches the caller. If an upstream node awaits
            // its SendAsync, its own wrapper catches the same exception and publishes a second
            // event.
            Attach(async i =>
            {
                try
                {
                    await node.ProcessAsync(i);
                }
                catch (Exception e)
                {
                    Bus.Publish(new NodeExecutionFailedEvent(node.Name, e, i));
                    throw;
                }
            });

            return new AsyncPipelineBuilder<TStart, TOut>(
                Head,
                next => node.NextAsync = next,
                Bus,
                Root,
                newTail);
        }

        public AsyncPipelineExecutor<TStart> Broadcast(
            string label, params Func<TCurrent, ValueTask>[] branches)
        {
            Tail.Children.Add(new PipelineMap($"[Broadcast] {label}"));
            Attach(async i =>
            {
                // Branches are awaited one after another in array order with the same item; if one
                // throws, later branches are not run.
                foreach (var b in branches)
                    await b(i);
            });
            return new AsyncPipelineExecutor<TStart>(Head, Root, Bus);
        }

        public AsyncPipelineExecutor<TStart> ConsistentHash(
            string label,
            Func<TCurrent, string> key,
            params Func<TCurrent, ValueTask>[] branches)
        {
            Tail.Children.Add(new PipelineMap($"[Hash] {label}"));
            Attach(async i =>
            {
                // The sign is dropped before the modulo, so hash -7 with 3 branches gives index 1.
                // Within one process the same key always reaches the same branch, and the branch
                // array must not be empty.
                var idx = (uint)Math.Abs(key(i).GetHashCode()) % (uint)branches.Length;
                await branches[idx](i);
            });
            return new AsyncPipelineExecutor<TStart>(Head, Root, Bus);
        }

        public AsyncPipelineExecutor<TStart> ThenLeaf(AsyncLeafNode<TCurrent> leaf)
        {
            leaf.Bus = Bus;
            Tail.Children.Add(new PipelineMap($"{leaf.Name} (Leaf)"));

            Attach(async i =>
            {
                try
                {
                    await leaf.ProcessAsync(i);
                }
                catch (Exception e)
                {
                    Bus.Publish(new NodeExecutionFailedEvent(leaf.Name, e, i));
                    throw;
                }
            });

            return new AsyncPipelineExecutor<TStart>(Head, Root, Bus);
        }

        /// <summary>
        /// Wraps the built chain as a single node named after Root. Input goes to Head, and the
        /// tail's output is forwarded to the wrapper's SendAsync, so the wrapper can be passed to
        /// Then in another pipeline.
        /// </summary>
        public AsyncNode<TStart, TCurrent> ToNode()
        {
            var wrapperNode = new AnonymousAsyncNode<TStart, TCurrent>(Root.Name)
            {
                OnProcessAsync = async input => { await Head(input); }
            };

            Attach(async output => { await wrapperNode.SendAsync(output); });

            return wrapperNode;
        }
    }
}
