/*
 * Defines the Prometheus counters the validator reports. They are registered in the default
 * registry when the class is first used, and every caller shares them through static fields. Each
 * counter names its labels here, so callers must pass label values in this order and in this
 * number.
 */
using Prometheus;

namespace MELRONIX.DataPlatforms.MessageValidator.PrometheusMetrics;

internal static class MetricsProvider
{
    /// <summary>
    /// These label names are shared across the counters so that each dimension is spelled the same
    /// in every metric. The retry counters add retry_times and reason to session, data source and
    /// type.
    /// </summary>
    private const string SessionKeyLabel = "session_key";
    private const string DataSourceLabel = "data_source";
    private const string TypeLabel = "type";
    private const string RetryLabel = "retry_times";
    private const string ReasonLabel = "reason";
    public static readonly Counter DiscardMessageCounter = Metrics.CreateCounter("validator_service_discard_message_total", "total number of message discarded during the validation",
                                                                                 SessionKeyLabel, DataSourceLabel, TypeLabel);

    public static readonly Counter PurgedMessageCounter = Metrics.CreateCounter("validator_service_purged_message_total", "the total number of messages purged",
                                                                                SessionKeyLabel, DataSourceLabel, TypeLabel, RetryLabel);

    public static readonly Counter RetryBufferIncomingCounter = Metrics.CreateCounter("validator_service_retry_buffered_message_total", "the total number of messages buffered for retry",
                                                                                      SessionKeyLabel, DataSourceLabel, TypeLabel, RetryLabel, ReasonLabel);

    public static readonly Counter RetryBufferOutgoingCounter = Metrics.CreateCounter("validator_service_retry_publish_message_total", "the total number of messages out of retry buffer to retry processing",
                                                                                      SessionKeyLabel, DataSourceLabel, TypeLabel, RetryLabel, ReasonLabel);
}
