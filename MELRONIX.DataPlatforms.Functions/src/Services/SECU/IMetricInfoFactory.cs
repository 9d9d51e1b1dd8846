/*
 * Builds an IMaskInfo from a 32-bit mask alone; the implementation supplies the byte order and
 * shift.
 */
namespace MELRONIX.DataPlatforms.Functions.Services.SECU;

public interface IMetricInfoFactory
{
    IMaskInfo Create(uint bitMask);
}
