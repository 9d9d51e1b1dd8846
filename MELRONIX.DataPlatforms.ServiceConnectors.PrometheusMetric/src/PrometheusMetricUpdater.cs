/*
 * Buffers metric updates in memory and copies them into prometheus-net every 100 ms. CreateCounter
 * and CreateGauge wrap a labelled child and register the wrapper in a shared list; once Start
 * enables the timer, each tick saves every registered counter and gauge. Until Start is called,
 * values still accumulate but nothing reaches Prometheus.
 */
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using Prometheus;
using Timer = System.Timers.Timer;

namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public static class PrometheusMetricUpdater
    {
        private const int Interval = 100;
        private static readonly Timer Timer;

        private static readonly List<UlongCounterMetric> UlongCounters;
        private static readonly List<DoubleGaugeMetric> DoubleGauges;
        /// <summary>
        /// Guards both lists so a registration cannot change a list while a timer tick iterates it.
        /// </summary>
        private static readonly object Lock;

        static PrometheusMetricUpdater()
        {
            Timer = new Timer(Interval);
            UlongCounters = new List<UlongCounterMetric>();
            DoubleGauges = new List<DoubleGaugeMetric>();
            Lock = new object();
            Timer.Elapsed += Timer_Elapsed;
        }

        public static void Start()
        {
            Timer.Enabled = true;
        }

        public static UlongCounterMetric CreateCounter(Counter.Child counter)
        {
            lock (Lock)
            {
                var c = new UlongCounterMetric(counter);
                UlongCounters.Add(c);

                return c;
            }
        }

        public static DoubleGaugeMetric CreateGauge(Gauge.Child gauge)
        {
            lock (Lock)
            {
                var c = new DoubleGaugeMetric(gauge);
                DoubleGauges.Add(c);

                return c;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; the lock also serialises overlapping ticks.
        /// </summary>
        private static void Timer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            lock (Lock)
            {
                foreach (var counter in UlongCounters)
                    counter.Save();

                foreach (var gauge in DoubleGauges)
                    gauge.Save();
            }
        }
    }
}
