/*
 * Enumerates primary and secondary CAN packets, with explicit values zero and one.
 */
namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers
{
    internal enum CanPacketIndex
    {
        Primary = 0,
        Secondary = 1
    }
}
