/*
 * Builds a text conversion definition for any conversion, copying real lookup data only from text
 * conversions.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Factories;

public class ConversionDefinitionDtoFactory : IConversionDefinitionDtoFactory
{
    public TextConversionDefinitionDto Create(
        IBaseConversionInfo conversionInfo)
    {
        if (conversionInfo is TextConversionInfo tci)
        {
            return new TextConversionDefinitionDto(
                tci.Id.ToString(),
                tci.Values,
                tci.StringValues,
                tci.DefaultValue);
        }
        // A conversion that isn't textual gets empty value and string arrays, and its Units fills
        // the slot that holds DefaultValue in the text case.
        return new TextConversionDefinitionDto(
            conversionInfo.Id.ToString(),
            Array.Empty<double>(),
            Array.Empty<string>(),
            conversionInfo.Units);
    }
}
