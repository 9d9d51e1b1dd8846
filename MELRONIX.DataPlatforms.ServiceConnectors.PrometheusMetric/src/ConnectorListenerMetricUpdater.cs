/*
 * Counts messages received per connector name and, when payloads are byte arrays, their bytes, in
 * buffered counters that PrometheusMetricUpdater flushes periodically. Initiate must run once per
 * name before Update; a repeated name throws.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public class ConnectorListenerMetricUpdater<T>: IConnectorListenerMetricUpdater<T>
    {
        private readonly Dictionary<string, UlongCounterMetric>
            _numberOfByteMetricCounter = new Dictionary<string, UlongCounterMetric>();

        private readonly Dictionary<string, UlongCounterMetric>
            _numberOfMessageMetricCounter = new Dictionary<string, UlongCounterMetric>();

        /// <summary>
        /// Set per closed type: only T = byte[] creates and updates byte counters.
        /// </summary>
        private readonly bool _byteArrayUsage = typeof(byte[]) == typeof(T);

        public void Initiate(string name, string type)
        {
            _numberOfMessageMetricCounter.Add(name,
                PrometheusMetricUpdater.CreateCounter(MetricProviders.ConnectorTotalNumberOfMessagesReceived
                    .WithLabels(name, type)));

            if (!_byteArrayUsage)
                return;

            _numberOfByteMetricCounter.Add(name,
                PrometheusMetricUpdater.CreateCounter(
                    MetricProviders.ConnectorTotalBytesReceived.WithLabels(name, type)));
        }

        public void Update(string name, T data)
        {
            _numberOfMessageMetricCounter[name].Inc();

            if (!_byteArrayUsage)
                return;

            // Boxing through object lets the unconstrained T cast to byte[]; a 5-byte array adds
            // 5, null adds 0.
            _numberOfByteMetricCounter[name].Inc(((byte[]?)(object?)data)?.Length ?? 0);
        }
    }
}
