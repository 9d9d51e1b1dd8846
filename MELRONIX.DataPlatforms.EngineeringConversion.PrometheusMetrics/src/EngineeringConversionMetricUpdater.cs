/*
 * Reports received and published message counts to the shared Prometheus counters in
 * MetricsProvider, labelled by session and data source.
 */
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.PrometheusMetrics;

public class EngineeringConversionMetricUpdater: IEngineeringConversionMetricUpdater
{
    /// <summary>
    /// Each call adds value, one by default, to the series for that session and data source pair.
    /// </summary>
    public void IncrementServiceInput(string session, string dataSource, double value = 1)
    {
        MetricsProvider.EngineeringConversionInputCounter.WithLabels(session, dataSource).Inc (value);
    }
    
    public void IncrementServiceOutput(string session, string dataSource, double value = 1)
    {
        MetricsProvider.EngineeringConversionOutputCounter.WithLabels(session, dataSource).Inc (value);
    }
}
