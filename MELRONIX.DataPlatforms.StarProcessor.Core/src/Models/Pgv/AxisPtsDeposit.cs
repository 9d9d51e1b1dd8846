/*
 * Groups three layout settings for axis points: address type, element deposit and index order.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class AxisPtsDeposit
{
    public AddressType AddressType { get; set; }

    public ElementDeposit ElementDeposit { get; set; }

    public IndexOrder IndexOrder { get; set; }
}
