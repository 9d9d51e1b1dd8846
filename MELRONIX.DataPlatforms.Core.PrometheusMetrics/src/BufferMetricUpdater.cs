/*
 * Counts buffer traffic as two Prometheus counters, messages enqueued and messages dequeued for
 * publishing, both labelled with the buffer name. The constructor binds each counter to that name
 * once, so the increment methods only add to the bound series.
 */
using MELRONIX.DataPlatforms.Abstractions;
using Prometheus;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Core.PrometheusMetrics
{
    [ExcludeFromCodeCoverage]
    public class BufferMetricUpdater : IBufferMetricUpdater
    {
        private readonly Counter.Child inputCounter;
        private readonly Counter.Child outputCounter;

        public BufferMetricUpdater(string name)
        {
            var counter = Prometheus.Metrics.CreateCounter("buffer_number_of_message_received_total", "the total number of messages enqueued in the buffer", new CounterConfiguration { LabelNames = new[] { "Name" } });
            var outputCount = Prometheus.Metrics.CreateCounter("buffer_number_of_message_published_total", "the total number of messages dequeued from the buffer", new CounterConfiguration { LabelNames = new[] { "Name" } });
            // Binding the label here means later increments skip the label lookup and always land
            // in this buffer's series.
            inputCounter = counter.WithLabels(name);
            outputCounter = outputCount.WithLabels(name);
        }
        /// <summary>
        /// The default of 1 records a single message; larger values record a batch at once.
        /// </summary>
        public void IncInput(double value = 1)
        {
            inputCounter.Inc(value);
        }

        public void IncOutput(double value = 1)
        {
            outputCounter.Inc(value);
        }
    }
}
