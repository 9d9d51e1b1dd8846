/*
 * Plain mutable holder for one axis description. It combines the axis's edit settings, a reference
 * to its input quantity, limits on axis points, a maximum gradient, and its monotony and deposit
 * type.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class Axis
{
    public bool AxisSpecifiedAsXOrY { get; set; }

    public bool CommonAxis { get; set; }

    public DepositType DepositType { get; set; }

    public EditParam EditParam { get; set; }

    public IdObject InputQuantityHolder { get; set; }

    public ushort MaxAxisPts { get; set; }

    public ushort MaxAxisPtsOther { get; set; }

    public double MaxGrad { get; set; }

    public Monotony Monotony { get; set; }

    public SetXOrYAxis SetXOrYAxis { get; set; }
}
