/*
 * Named map parameter with edit settings, X and Y axis holders and break thresholds; the holders
 * are declared non-nullable yet start null.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class TwoAxisMapParam
{
    public EditParam EditParam { get; set; }
    public string Name { get; set; }
    public IdObject XAxisHolder { get; set; }
    public double XBreakThreshold { get; set; }
    public IdObject YAxisHolder { get; set; }
    public double YBreakThreshold { get; set; }
}
