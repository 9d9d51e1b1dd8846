/*
 * Counts failed publishes per connector name, labelled with the simple name of T. Initiate
 * registers a counter once per name and ignores repeats.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public class UnsuccessfulPublishMetricUpdater<T> : IUnsuccessfulPublishMetricUpdater
    {
        private readonly Dictionary<string, UlongCounterMetric>
            numberUnsuccessfulPublishMessageUlongCounterMetrics = new Dictionary<string, UlongCounterMetric>();

        public void Inc(string name)
        {
            // Unlike DeliveryMetricUpdater, a name never initiated is skipped instead of throwing,
            // so that failure is not counted.
            if (!numberUnsuccessfulPublishMessageUlongCounterMetrics.ContainsKey(name))
                return;
                
            numberUnsuccessfulPublishMessageUlongCounterMetrics[name].Inc();
        }

        public void Initiate(string name)
        {
            if (numberUnsuccessfulPublishMessageUlongCounterMetrics.ContainsKey(name))
                return;
            
            // Registration also adds the counter to the periodic flush list.
            numberUnsuccessfulPublishMessageUlongCounterMetrics.Add(name,
                PrometheusMetricUpdater.CreateCounter(MetricProviders.ConnectorTotalNumberOfUnsuccessfulPublishMessage
                    .WithLabels(name,
                        typeof(T).Name)));
        }
    }
}
