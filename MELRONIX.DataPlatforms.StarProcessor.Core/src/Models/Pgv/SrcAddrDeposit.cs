/*
 * Wraps the element deposit that holds a source address.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class SrcAddrDeposit
{
    public ElementDeposit ElementDeposit { get; set; }
}
