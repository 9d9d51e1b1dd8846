/*
 * Buffers a gauge value in memory; Set only records it, and the gauge itself is updated when the
 * PrometheusMetricUpdater timer calls Save.
 */
using Prometheus;

namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public class DoubleGaugeMetric
    {
        private double valueBackfield;

        internal DoubleGaugeMetric(Gauge.Child gauge)
        {
            Gauge = gauge;
        }

        public double ValueBackfield => valueBackfield;

        public Gauge.Child Gauge { get; }

        public void Set(double value)
        {
            valueBackfield = value;
        }

        internal void Save()
        {
            Gauge.Set(valueBackfield);
        }
    }
}
