/*
 * Runs a finished pipeline. ExecuteAsync just invokes the head delegate built by the builder, and
 * Topology is the PipelineMap root that describes the layout.
 */
using System.Threading.Tasks;
using System;
using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.Core.Pipelining.AsyncPipelining
{
    public class AsyncPipelineExecutor<TStart>(Func<TStart, ValueTask> head, PipelineMap topology, IMessageBus bus = null)
    {
        private readonly Func<TStart, ValueTask> head = head;
        public PipelineMap Topology { get; } = topology;

        internal IMessageBus Bus { get; } = bus;
        /// <summary>
        /// Bus may be null here, in which case subscribing, unsubscribing and publishing do
        /// nothing.
        /// </summary>
        public void Subscribe<T>(Action<T> handler) => Bus?.Subscribe(handler);
        public void Unsubscribe<T>(Action<T> handler) => Bus?.Unsubscribe(handler);
        public void Publish<T>(T message) => Bus?.Publish(message);

        public ValueTask ExecuteAsync(TStart input)
        {
            return head(input);
        }
    }
}
