using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;
public static class DataTypeExtensions
{
    /// <summary>
    /// Byte size of a value of each data type. All word types count as two bytes, and every type
    /// not listed counts as one byte.
    /// </summary>
    public static ushort GetDataSize(this DataType dataType) => dataType switch
    {
        DataType.MS_WORD or DataType.LS_WORD or DataType.MS_DWORD or DataType.LS_DWORD => sizeof(ushort),
        DataType.FLOAT or DataType.FIXED_POINT or DataType.BITFIELD => (ushort)4,
        DataType.TRANSITION_COUNTER or DataType.EVENT_FLAG => (ushort)4,
        _ => sizeof(byte),
    };
}
