/*
 * Defines two process-wide Prometheus counters, one for received and one for published messages,
 * both labelled by session key then data source and created once when the class is first used.
 */
using Prometheus;

namespace MELRONIX.DataPlatforms.EngineeringConversion.PrometheusMetrics;

internal static class MetricsProvider
{
    /// <summary>
    /// The label order here fixes the order of values passed to WithLabels.
    /// </summary>
    private const string SessionKeyLabel = "session_key";
    private const string DataSourceLabel = "data_source";
    
    public static readonly Counter EngineeringConversionInputCounter = Metrics.CreateCounter("engineering_conversion_received_message_total","the total number of messages received at engineering conversion",SessionKeyLabel, DataSourceLabel);
    public static readonly Counter EngineeringConversionOutputCounter = Metrics.CreateCounter("engineering_conversion_published_message_total","the total number of messages published from engineering conversion",SessionKeyLabel,DataSourceLabel );
    
}
