/*
 * Maps each event definition DTO to a protobuf EventDefinition, keeping input order, and converts
 * its text conversions, data types and priority through the shared factory and mappers.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.Mappers;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories;

internal class EventDefinitionsFactory : IEventDefinitionsFactory
{
    public IList<EventDefinition> Create(ConfigurationPacketDto packet)
    {
        // Capacity is preset from the DTO array length, since each input yields exactly one
        // output.
        var eventDefinitions = new List<EventDefinition>(packet.EventDefinitions.Length);

        foreach (var evDefDto in packet.EventDefinitions)
        {
            var conversions = new List<TextConversionDefinition>(evDefDto.Conversions.Length);

            foreach (var conversionDto in evDefDto.Conversions)
            {
                conversions.Add(TextConversionDefinitionFactory.Create(conversionDto));
            }

            var dataTypes = new List<DataType>(evDefDto.DataTypes.Length);

            foreach (var dataType in evDefDto.DataTypes)
            {
                // DataTypeMapper throws ArgumentOutOfRangeException for an unmapped type, which
                // aborts the whole list.
                dataTypes.Add(DataTypeMapper.Map(dataType));
            }

            // Groups uses collection-initializer syntax, which appends the DTO's groups to the
            // existing repeated field instead of assigning it.
            EventDefinition evDef = new EventDefinition()
                                    {
                                        Identifier = evDefDto.Identifier,
                                        Name = evDefDto.Name,
                                        DefinitionId = evDefDto.DefinitionId,
                                        ApplicationName = evDefDto.ApplicationName,
                                        Description = evDefDto.Description,
                                        Priority = EventPriorityMapper.Map(evDefDto.Priority),
                                        Groups = { evDefDto.Groups }
                                    };

            // Protobuf repeated fields have no setters, so these lists are appended with Add,
            // keeping their order.
            evDef.DataTypes.Add(dataTypes);
            evDef.FormatStrings.Add(evDefDto.FormatStrings);
            evDef.Conversions.Add(conversions);
            evDef.Units.Add(evDefDto.Units);

            eventDefinitions.Add(evDef);
        }

        return eventDefinitions;
    }
}
