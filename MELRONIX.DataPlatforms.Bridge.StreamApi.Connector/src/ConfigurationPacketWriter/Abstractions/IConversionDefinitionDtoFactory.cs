/*
 * Declares a factory that turns one base conversion info into a text conversion definition DTO.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions
{
    public interface IConversionDefinitionDtoFactory
    {
        TextConversionDefinitionDto Create(IBaseConversionInfo conversionInfo);
    }
}
