/*
 * Three byte-order choices carried by IMaskInfo.ByteOrder; default(ByteOrder) is BigEndian.
 */
namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

public enum ByteOrder
{
    BigEndian,
    LittleEndian,
    NotNecessary,
}
