/*
 * Records the names of the source files behind a build: adjustable params, ASAP2, controllers,
 * errors, events, hex, injector, live auto-tune, sensors and sensor switches, plus a string field
 * named Unused.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class SourceDescription
{
    public string? DetailAdjustableParamsFilename { get; set; }
    public string? DetailAsap2Filename { get; set; }
    public string? DetailControllersFilename { get; set; }
    public string? DetailErrorsFilename { get; set; }
    public string? DetailEventsFilename { get; set; }
    public string? DetailHexFilename { get; set; }
    public string? DetailInjectorFilename { get; set; }
    public string? DetailLiveAutoTuneFilename { get; set; }
    public string? DetailSensorsFilename { get; set; }
    public string? DetailSensorSwitchesFilename { get; set; }
    public string? Unused { get; set; }
}
