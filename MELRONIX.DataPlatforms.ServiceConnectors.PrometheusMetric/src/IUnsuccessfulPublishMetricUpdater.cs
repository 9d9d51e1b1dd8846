/*
 * Contract for per-name counting of failed publishes, initiated before incrementing.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public interface IUnsuccessfulPublishMetricUpdater
    {
        void Initiate(string name);
        void Inc(string name);
    }
}
