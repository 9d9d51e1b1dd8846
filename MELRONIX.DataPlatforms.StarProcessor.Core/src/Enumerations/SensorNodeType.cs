/*
 * Explicit values 0 to 2, with NotSensorNode at 0 as the default.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum SensorNodeType
    {
        NotSensorNode = 0,
        SN6 = 1,
        SN32 = 2,
    }
}
