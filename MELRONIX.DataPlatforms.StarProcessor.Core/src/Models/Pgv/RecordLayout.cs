/*
 * Named record layout with an id object. It describes the deposit of the function values and, for
 * each of the X and Y axes, the deposits of axis points, axis point counts and source addresses.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class RecordLayout
{
    public AxisPtsDeposit AxisPtsDepositX { get; set; }
    public AxisPtsDeposit AxisPtsDepositY { get; set; }
    public FncValuesDeposit FncValuesDeposit { get; set; }
    public IdObject IdObject { get; set; }
    public string? Name { get; set; }
    public NumAxisPtsDeposit NumAxisPtsDepositX { get; set; }
    public NumAxisPtsDeposit NumAxisPtsDepositY { get; set; }
    public SrcAddrDeposit SrcAddrDepositX { get; set; }
    public SrcAddrDeposit SrcAddrDepositY { get; set; }
}
