/*
 * Creates four counters in the default Prometheus registry once, on first use of the class, and
 * BridgeServiceMetricsUpdater increments them by label.
 */
using Prometheus;

namespace MELRONIX.DataPlatforms.Bridge.PrometheusMetrics;
internal class MetricsProvider
{
    /// <summary>
    /// Label values passed to WithLabels must follow these names in order, for example session,
    /// data source, type and app name.
    /// </summary>
    private const string SessionKeyLabel = "session_key";
    private const string DataSourceLabel = "data_source";
    private const string TypeLabel = "type";
    private const string AppLabel = "app_name";

    public static readonly Counter NumberOfMessageCreated = Metrics.CreateCounter("bridge_service_dto_message_created_total", "total number of dto messages created to publish", new[] { SessionKeyLabel, DataSourceLabel, TypeLabel, AppLabel });
    public static readonly Counter NumberOfSamplesCreated = Metrics.CreateCounter("bridge_service_samples_created_total", "total number of sample created to publish", new[] { SessionKeyLabel, DataSourceLabel, TypeLabel, AppLabel });
    /// <summary>
    /// Discard counters lack app_name, so they take three label values, or one for offload.
    /// </summary>
    public static readonly Counter NumberOfMessageDiscard = Metrics.CreateCounter("bridge_service_discard_messages_total", "total number of messages discard", new[] { SessionKeyLabel, DataSourceLabel, TypeLabel });
    public static readonly Counter NumberOfOffloadMessagesDiscard = Metrics.CreateCounter("bridge_service_offload_discard_messages_total", "total number of offload messages discard", new[] { SessionKeyLabel });
}
