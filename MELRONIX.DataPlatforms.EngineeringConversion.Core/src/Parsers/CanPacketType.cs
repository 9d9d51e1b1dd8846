/*
 * Enumerates standard and extended CAN packet types, valued zero and one.
 */
namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers
{
    internal enum CanPacketType
    {
        Standard = 0,
        Extended = 1
    }
}
