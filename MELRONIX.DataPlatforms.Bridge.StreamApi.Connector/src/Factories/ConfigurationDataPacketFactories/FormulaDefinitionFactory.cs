/*
 * Builds a protobuf FormulaDefinition from its DTO, copying the formula text and translating the
 * type through FormulaTypeMapper, which throws for unmapped values.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.Mappers;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories;

internal static class FormulaDefinitionFactory
{
    public static FormulaDefinition Create(FormulaDefinitionDto dto)
    {
        return new FormulaDefinition
               {
                   Type = FormulaTypeMapper.Map(dto.Type),
                   Formula = dto.Formula
               };
    }
}
