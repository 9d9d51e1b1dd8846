/*
 * Source of a lap trigger, with implicit values 0 to 4.
 */
namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

public enum LapTriggerSourceType
{
    PitStraightLapTrigger,
    PitLaneLapTrigger,
    Default,
    SessionStart,
    SessionEnd
}
