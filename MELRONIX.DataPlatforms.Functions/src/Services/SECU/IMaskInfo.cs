/*
 * Describes a 32-bit mask, a ByteOrder and a signed 16-bit shift count.
 */
namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

public interface IMaskInfo
{
    uint BitMask { get; }

    ByteOrder ByteOrder { get; }

    short BitsToShift { get; }
}
