/*
 * Wraps the element deposit that holds an axis point count.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class NumAxisPtsDeposit
{
    public ElementDeposit ElementDeposit { get; set; }
}
