/*
 * Contract that maps a Conversion to the IBaseConversionInfo type of the public conversions
 * contracts namespace.
 */
using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    public interface IConversionsConversionInfoMapper
    {
        IBaseConversionInfo Map(Conversion source);
    }
}
