/*
 * Maps each parameter definition DTO to a protobuf ParameterDefinition in input order. It copies
 * scalar and list fields, translates the data type, and always attaches a text conversion and a
 * formula built by the sibling factories.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.Mappers;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories;

internal class ParameterDefinitionsFactory : IParameterDefinitionsFactory
{
    public IList<ParameterDefinition> Create(ConfigurationPacketDto packet)
    {
        var parameterDefinitions = new List<ParameterDefinition>(packet.ParameterDefinitions.Length);

        foreach (var paramDefDto in packet.ParameterDefinitions)
        {
            // Description and FormatString fall back to empty because protobuf string setters
            // reject null; the other string fields are assigned directly and must be non-null.
            // DataTypeMapper throws for an unmapped data type, which ends the whole mapping.
            ParameterDefinition paramDef = new ParameterDefinition()
                                           {
                                               Identifier = paramDefDto.Identifier,
                                               Name = paramDefDto.Name,
                                               ApplicationName = paramDefDto.ApplicationName,
                                               Description = paramDefDto.Description ?? string.Empty,
                                               Groups = { paramDefDto.Groups },
                                               Units = paramDefDto.Units,
                                               DataType = DataTypeMapper.Map(paramDefDto.DataType),
                                               FormatString = paramDefDto.FormatString ?? string.Empty,
                                               MinValue = paramDefDto.MinValue,
                                               MaxValue = paramDefDto.MaxValue,
                                               WarningMinValue = paramDefDto.WarningMinValue,
                                               WarningMaxValue = paramDefDto.WarningMaxValue
                                           };

            // Frequencies are appended because the repeated field has no setter.
            paramDef.Frequencies.Add(paramDefDto.Frequencies);

            paramDef.IncludesRowData = paramDefDto.IncludesRowData;
            paramDef.IncludesSynchroData = paramDefDto.IncludesSynchroData;

            // Conversion and Formula are always set, so the DTO must supply both; a null
            // Conversion or Formula DTO throws inside the sibling factory when its members are
            // read.
            paramDef.Conversion = TextConversionDefinitionFactory.Create(paramDefDto.Conversion);
            paramDef.Formula = FormulaDefinitionFactory.Create(paramDefDto.Formula);


            parameterDefinitions.Add(paramDef);
        }

        return parameterDefinitions;
    }
}
