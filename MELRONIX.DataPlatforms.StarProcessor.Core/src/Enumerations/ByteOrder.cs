/*
 * Big-endian is 0 and the default; Unknown covers neither order.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ByteOrder
    {
        BigEndian,
        LittleEndian,
        Unknown
    }
}
