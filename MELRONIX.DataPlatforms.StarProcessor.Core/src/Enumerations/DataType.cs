/*
 * Byte-sized type codes 0 to 7 and 10; casting 8 or 9 gives an unnamed value.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum DataType : byte
    {
        Unsigned8Bit = 0,
        Signed8Bit = 1,
        Unsigned16Bit = 2,
        Signed16Bit = 3,
        Unsigned32Bit = 4,
        Signed32Bit = 5,
        FloatingPoint32Bit = 6,
        TripleFloatingPoint32Bit = 7,
        Double64Bit = 10
    }
}
