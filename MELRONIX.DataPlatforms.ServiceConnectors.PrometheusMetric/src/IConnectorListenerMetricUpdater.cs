/*
 * Contract for counting received connector messages per name, after per-name initiation.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric
{
    public interface IConnectorListenerMetricUpdater<in T>
    {
        void Initiate(string name, string type);

        void Update(string name, T data);
    }
}
