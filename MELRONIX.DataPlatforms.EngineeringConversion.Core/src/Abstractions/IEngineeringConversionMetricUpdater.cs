/*
 * Declares the contract for counting service input and output per session and data source; each
 * increment defaults to one.
 */
namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    public interface IEngineeringConversionMetricUpdater
    {
        void IncrementServiceInput(string session, string dataSource, double value = 1);
        void IncrementServiceOutput(string session, string dataSource, double value = 1);
    }
}
