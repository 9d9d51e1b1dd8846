/*
 * Endianness values returned by the byte order lookups, with Unknown as a third case.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public enum ByteOrder
{
    BigEndian,
    LittleEndian,
    Unknown
}
