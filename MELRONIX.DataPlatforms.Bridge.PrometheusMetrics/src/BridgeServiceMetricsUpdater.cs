/*
 * Forwards each bridge count to a static Prometheus counter in MetricsProvider, passing label
 * values in the same order as the label names declared there, and keeps no state of its own.
 */
using Prometheus;

namespace MELRONIX.DataPlatforms.Bridge.PrometheusMetrics;

public class BridgeServiceMetricsUpdater : IBridgeServiceMetricsUpdater
{
    public void IncrementDiscardMessages(string session, string dataSource, string type, double value = 1)
    {
        MetricsProvider.NumberOfMessageDiscard.WithLabels(session, dataSource, type).Inc(value);
    }

    /// <summary>
    /// Offload discards carry only the session label, so no data source or type is recorded for
    /// them.
    /// </summary>
    public void IncrementOffloadDiscardCounter(string session, double value = 1)
    {
        MetricsProvider.NumberOfOffloadMessagesDiscard.WithLabels(session).Inc(value);
    }

    public void IncrementProcessedMessagesCounter(string session, string dataSource, string type, string appName, double value = 1)
    {
        MetricsProvider.NumberOfMessageCreated.WithLabels(session, dataSource, type, appName).Inc(value);
    }

    public void IncrementSamplesCounter(string session, string dataSource, string type, string appName, double value = 1)
    {
        MetricsProvider.NumberOfSamplesCreated.WithLabels(session, dataSource, type, appName).Inc(value);
    }
}
