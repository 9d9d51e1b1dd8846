using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;
public static class DataTypeExtensions
{
    /// <summary>
    /// Byte size of a value of each data type, by its width; every type not listed counts as one
    /// byte.
    /// </summary>
    public static ushort GetDataSize(this DataType dataType) => dataType switch
    {
        DataType.Unsigned16Bit or DataType.Signed16Bit => sizeof(ushort),
        DataType.Unsigned32Bit or DataType.Signed32Bit or DataType.FloatingPoint32Bit => (ushort)4,
        DataType.TripleFloatingPoint32Bit => (ushort)12,
        DataType.Double64Bit => (ushort)8,
        _ => sizeof(byte),
    };
}
