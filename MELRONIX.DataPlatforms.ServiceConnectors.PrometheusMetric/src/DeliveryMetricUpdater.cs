/*
 * Keeps paired success and failure delivery counters per subscriber name, labelled with the name
 * and the simple name of T. Initiate creates both at once and does nothing for a name it already
 * has; Inc then picks one counter by the success flag. Counts reach Prometheus only through the
 * PrometheusMetricUpdater flush.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public class DeliveryMetricUpdater<T> : IDeliveryMetricUpdater
    {
        private readonly Dictionary<string, UlongCounterMetric>
            numberSuccessfulDeliveredMessageUlongCounterMetrics = new Dictionary<string, UlongCounterMetric>();

        private readonly Dictionary<string, UlongCounterMetric>
            numberUnsuccessfulDeliveredMessageUlongCounterMetrics = new Dictionary<string, UlongCounterMetric>();
        
        public void Inc(string name, bool success)
        {
            // Throws KeyNotFoundException if Initiate was never called for this name.
            if (success)
                numberSuccessfulDeliveredMessageUlongCounterMetrics[name].Inc();
            else
                numberUnsuccessfulDeliveredMessageUlongCounterMetrics[name].Inc();
        }

        public void Initiate(string name)
        {
            // Checking only the success map suffices because both maps are filled together below.
            if (numberSuccessfulDeliveredMessageUlongCounterMetrics.ContainsKey(name))
                return;

            numberSuccessfulDeliveredMessageUlongCounterMetrics.Add(name,
                PrometheusMetricUpdater.CreateCounter(MetricProviders.ConnectorTotalNumberOfSuccessfulDeliveredMessage
                    .WithLabels(name, typeof(T).Name)));

            numberUnsuccessfulDeliveredMessageUlongCounterMetrics.Add(name,
                PrometheusMetricUpdater.CreateCounter(
                    MetricProviders.ConnectorTotalNumberOfUnsuccessfulDeliveredMessage.WithLabels(name,
                        typeof(T).Name)));
        }
    }
}
