/*
 * Describes where function values sit: the address type, the element's position and type, and the
 * index mode and order.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class FncValuesDeposit
{
    public AddressType AddressType { get; set; }
    public ElementDeposit ElementDeposit { get; set; }
    public IndexMode IndexMode { get; set; }
    public IndexOrder IndexOrder { get; set; }
}
