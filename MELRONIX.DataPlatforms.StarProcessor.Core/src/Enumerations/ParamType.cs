/*
 * EcuMeasurement is 0 and the default; Virtual is 1.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ParamType
    {
        EcuMeasurement,
        Virtual
    }
}
