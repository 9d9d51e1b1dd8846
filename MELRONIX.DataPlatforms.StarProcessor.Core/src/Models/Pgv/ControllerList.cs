/*
 * Aggregates the controller array, their program steps, a sensor controller count and the sensor
 * data area size.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class ControllerList
{
    public Controller[] Controllers { get; set; }

    public ushort NumOfSensorControllers { get; set; }

    public ProgramStep[] ProgramSteps { get; set; }

    public uint SensorDataAreaSize { get; set; }
}
