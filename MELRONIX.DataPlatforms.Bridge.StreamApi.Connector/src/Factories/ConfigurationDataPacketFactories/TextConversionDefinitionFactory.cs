/*
 * Copies a text conversion DTO into a protobuf TextConversionDefinition, appending its input
 * values and string values in their original order.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories;

internal static class TextConversionDefinitionFactory
{
    public static TextConversionDefinition Create(TextConversionDefinitionDto conversionDto)
    {
        // A null ConversionIdentifier becomes an empty string, since the protobuf setter does not
        // accept null.
        var conversion = new TextConversionDefinition()
                         {
                             ConversionIdentifier = conversionDto.ConversionIdentifier ?? ""
                         };

        conversion.InputValues.Add(conversionDto.InputValues);
        conversion.StringValues.Add(conversionDto.StringValues);
        conversion.Default = conversionDto.Default;

        return conversion;
    }
}
