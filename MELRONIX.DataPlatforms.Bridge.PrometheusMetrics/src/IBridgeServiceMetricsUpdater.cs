/*
 * Lets callers record created messages, created samples and discards without touching Prometheus
 * directly, with each call adding 1 unless a value is given.
 */
namespace MELRONIX.DataPlatforms.Bridge.PrometheusMetrics;

public interface IBridgeServiceMetricsUpdater
{
    void IncrementProcessedMessagesCounter(string session, string dataSource, string type, string appName, double value = 1);
    void IncrementSamplesCounter(string session, string dataSource, string type, string appName, double value = 1);
    void IncrementDiscardMessages(string session, string dataSource, string type, double value = 1);
    void IncrementOffloadDiscardCounter(string session, double value = 1);
}
