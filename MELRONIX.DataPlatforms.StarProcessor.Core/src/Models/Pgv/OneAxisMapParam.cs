/*
 * Map parameter with one axis: name, edit settings, holders for the input quantity and the X axis,
 * and an X break threshold.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class OneAxisMapParam
{
    public string? Name { get; set; }
    public EditParam EditParam { get; set; }
    public IdObject? InputQuantityHolder { get; set; }
    public IdObject? XAxisHolder { get; set; }
    public double XBreakThreshold { get; set; }
}
