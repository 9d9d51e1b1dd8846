/*
 * Projects each event description in the configuration into an event definition carrying three
 * index-aligned holder slots. Conversion definitions come from the injected conversion factory.
 */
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
    /// EventDescriptionInfo is read as soon as this is called, but the Select is lazy, so
    /// conversion definitions are rebuilt on each enumeration; groups and data types are always
    /// empty.
    /// </summary>
    public IEnumerable<EventDefinitionDto> CreateEventDefinitions(ICfgResultInfo configInfo)
    {
        // Holders W1, W2 and W3 always fill slots 0, 1 and 2 of FormatStrings, Conversions
        // and Units in that order, keeping the three arrays index-aligned. The event's key is its
        // identifier, as in its event packets, and its number is the definition id.
        return
            configInfo
                .EventDescriptionInfo
                .Values
                .Select(info => new EventDefinitionDto(
                  identifier: info.Key,
                  name: info.Key,
                  definitionId: info.Identifier,
                  applicationName: info.AppName,
                  description: info.Description,
                  priority: info.Priority,
                  groups: [],
                  Array.Empty<DataType>(),
                  formatStrings: [info.EventHolderInfoW1.Conversion.FormatString, info.EventHolderInfoW2.Conversion.FormatString, info.EventHolderInfoW3.Conversion.FormatString],
                  conversions: [
                      conversionDefinitionDtoFactory.Create(info.EventHolderInfoW1.Conversion),
                      conversionDefinitionDtoFactory.Create(info.EventHolderInfoW2.Conversion),
                      conversionDefinitionDtoFactory.Create(info.EventHolderInfoW3.Conversion)],
                  units: [info.EventHolderInfoW1.Conversion.Units, info.EventHolderInfoW2.Conversion.Units, info.EventHolderInfoW3.Conversion.Units]
                ));
    }
}
