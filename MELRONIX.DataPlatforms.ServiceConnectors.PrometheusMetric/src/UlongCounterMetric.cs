/*
 * Accumulates a counter in a 64-bit field with Interlocked operations, so increments do not call
 * prometheus-net; Save pushes the running total through IncTo, which raises the exported counter
 * to that value.
 */
using System.Threading;
using Prometheus;

namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public class UlongCounterMetric
    {
        public ulong Value;

        internal UlongCounterMetric(Counter.Child counter)
        {
            Counter = counter;
        }

        public Counter.Child Counter { get; }

        public void Inc()
        {
            Interlocked.Increment(ref Value);
        }

        public void Inc(ulong value)
        {
            Interlocked.Add(ref Value, value);
        }

        public void Inc(int value)
        {
            Interlocked.Add(ref Value, (ulong)value);
        }

        internal void Save()
        {
            Counter.IncTo(Value);
        }
    }
}
