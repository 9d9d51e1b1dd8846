/*
 * Holds one pair of doubles, InValue and OutValue.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class TableConvItem
{
    public double InValue { get; set; }
    public double OutValue { get; set; }
}
