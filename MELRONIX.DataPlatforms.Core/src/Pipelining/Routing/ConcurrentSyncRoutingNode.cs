/*
 * Fans items out to synchronous processors through one buffer per processor. The constructor
 * creates buffer i from the factory and binds processor i to it. Process asks the routing strategy
 * for a lane range, then writes the item into each buffer in that range. When, and on which
 * thread, a processor runs is left to the buffer that consumes for it.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Core.Pipelining.SyncPipelining;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Core.Pipelining.Routing
{

    public class ConcurrentSyncRoutingNode<T> : SyncLeafNode<T>
    {
        private readonly IBuffer<T>[] laneBuffers;
        private readonly IRoutingStrategy<T> routingStrategy;

        public ConcurrentSyncRoutingNode(
            string name,
            IReadOnlyList<Action<T>> processors,
            IRoutingStrategy<T> strategy,
            IRoutingBufferFactory routingBufferFactory)
            : base(name)
        {
            routingStrategy = strategy;

            // Lane i pairs with processors[i] and with factory index i, so the lane count given to
            // the strategy equals the number of processors.
            laneBuffers = new IBuffer<T>[processors.Count];
            for (int i = 0; i < processors.Count; i++)
            {
                var proc = processors[i];
                var buf = routingBufferFactory.Create<T>(i);
                buf.SetConsumer(new SyncNodeConsumer<T>(proc));
                laneBuffers[i] = buf;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void Process(T input)
        {
            // Let the strategy compute which subset of lane buffers to hit:
            RoutingResult targets = routingStrategy.SelectLanes(input, laneBuffers.Length);
            // The range is half-open: Start 1 and End 3 write to lanes 1 and 2 only.
            for (int i = targets.Start; i < targets.End; i++)
            {
                laneBuffers[i].Write(input);
            }
        }

        /// <summary>
        /// Wraps a synchronous action as a buffer consumer. The action runs to completion before
        /// the completed task is returned, and any exception it throws escapes Consume directly
        /// rather than through the task.
        /// </summary>
        private sealed class SyncNodeConsumer<TConsume>(Action<TConsume> process) : IBufferConsumer<TConsume>
        {
            private readonly Action<TConsume> process = process;

            public Task Consume(TConsume item)
            {
                process(item);
                return Task.CompletedTask;
            }
        }
    }
}
