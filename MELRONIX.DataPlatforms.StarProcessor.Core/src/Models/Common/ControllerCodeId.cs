/*
 * Identifies controller code by high and low revision words together with the YearMonth, DayHour
 * and MinSec words.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class ControllerCodeId
{
    public ushort DayHour { get; set; }
    public ushort MinSec { get; set; }
    public ushort RevisionHigh { get; set; }
    public ushort RevisionLow { get; set; }
    public ushort YearMonth { get; set; }
}
