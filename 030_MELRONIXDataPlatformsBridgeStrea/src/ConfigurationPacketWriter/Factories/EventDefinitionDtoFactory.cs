using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Factories;

public class EventDefinitionDtoFactory : IEventDefinitionDtoFactory
{
    readonly IConversionDefinitionDtoFactory conversionDefinitionDtoFactory;

    public EventDefinitionDtoFactory(IConversionDefinitionDtoFactory conversionDefinitionDtoFactory)
    {
        this.conversionDefinitionDtoFactory = conversionDefinitionDtoFactory;
    }
    
    /// <summary>
    /// Produces one definition per event description. The projection is lazy, so conversion
    /// definitions are built again on each enumeration.
    /// </summary>
    public IEnumerable<EventDefinitionDto> CreateEventDefinitions(ICfgResultInfo configInfo)
    {
        // Holders W1, W2 and W3 always fill slots 0, 1 and 2 of Conversion, ConversionDefinition
        // and ValueUnits in that order, keeping the three arrays index-aligned. Flags is always 0.
        return
            configInfo
                .EventDescriptionInfo
                .Values
                .Select(info => new EventDefinitionDto(
                  Identifier: info.Identifier.ToString(),
                  Key: info.Key,
                  Flags: 0,
                  AppName: info.AppName,
                  Description: info.Description,
                  Priority: info.Priority,
                  ValueNames: [],
                  Array.Empty<DataType>(),
                  Conversion: [info.EventHolderInfoW1.Conversion.FormatString, info.EventHolderInfoW2.Conversion.FormatString, info.EventHolderInfoW3.Conversion.FormatString],
                  ConversionDefinition: [
                      conversionDefinitionDtoFactory.Create(info.EventHolderInfoW1.Conversion),
                      conversionDefinitionDtoFactory.Create(info.EventHolderInfoW2.Conversion),
                      conversionDefinitionDtoFactory.Create(info.EventHolderInfoW3.Conversion)],
                  ValueUnits: [info.EventHolderInfoW1.Conversion.Units, info.EventHolderInfoW2.Conversion.Units, info.EventHolderInfoW3.Conversion.Units]
                ));
    }
}
