/*
 * Internal contract that maps an IConversionDefinition from the SECU services namespace to an
 * IBaseConversionInfo.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Functions.Services.SECU;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    internal interface IConversionDefinitionToConversionInfoMapper
    {
        IBaseConversionInfo Map(IConversionDefinition definition);
    }
}
