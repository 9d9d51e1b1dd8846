/*
 * Contract for per-name counting of successful and failed message deliveries.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public interface IDeliveryMetricUpdater
    {
        void Initiate(string name);
        void Inc(string name, bool success);
    }
}
