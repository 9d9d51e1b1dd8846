/*
 * Mirrors the listener updater for published messages: per connector name it keeps a message
 * counter and, only when T is byte[], a byte counter, both flushed by PrometheusMetricUpdater.
 * Initiate must precede Update for a name; a second Initiate with the same name throws from
 * Dictionary.Add.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public class ConnectorPublisherMetricUpdater<T> : IConnectorPublisherMetricUpdater<T>
    {
        private readonly Dictionary<string, UlongCounterMetric>
            _numberOfByteMetricCounter = new Dictionary<string, UlongCounterMetric>();

        private readonly Dictionary<string, UlongCounterMetric>
            _numberOfMessageMetricCounter = new Dictionary<string, UlongCounterMetric>();

        private readonly bool _byteArrayUsage = typeof(byte[]) == typeof(T);

        public void Initiate(string name, string type)
        {
            _numberOfMessageMetricCounter.Add(name,
                PrometheusMetricUpdater.CreateCounter(MetricProviders.ConnectorTotalNumberOfMessagesPublished
                    .WithLabels(name, type)));

            if (!_byteArrayUsage)
                return;

            _numberOfByteMetricCounter.Add(name,
                PrometheusMetricUpdater.CreateCounter(MetricProviders.ConnectorTotalBytesPublished
                    .WithLabels(name, type)));
        }

        public void Update(string name, T data)
        {
            // An unknown name throws KeyNotFoundException here, so Initiate is a precondition.
            _numberOfMessageMetricCounter[name].Inc();

            if (!_byteArrayUsage)
                return;

            // A null payload adds zero; otherwise the array length is added.
            _numberOfByteMetricCounter[name].Inc(((byte[]?)(object?)data)?.Length ?? 0);
        }
    }
}
