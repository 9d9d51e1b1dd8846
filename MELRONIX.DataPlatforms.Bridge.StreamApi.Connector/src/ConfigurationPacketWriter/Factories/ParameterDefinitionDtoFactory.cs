/*
 * Converts every ordinary parameter in the configuration into a parameter definition, building its
 * conversion through the injected factory and giving it an empty formula. Results are collected
 * into a list at call time, so later enumerations see a fixed set and don't call the conversion
 * factory again.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Factories;

public class ParameterDefinitionDtoFactory : IParameterDefinitionDtoFactory
{
    readonly IConversionDefinitionDtoFactory conversionDefinitionDtoFactory;

    public ParameterDefinitionDtoFactory(IConversionDefinitionDtoFactory conversionDefinitionDtoFactory)
    {
        this.conversionDefinitionDtoFactory = conversionDefinitionDtoFactory;
    }
    
    public IEnumerable<ParameterDefinitionDto> CreateParameterDefinitions(ICfgResultInfo configInfo)
    {
        // Throws immediately on null, before any work is done.
        if (configInfo == null) { throw new ArgumentNullException(nameof(configInfo)); }

        var result = new List<ParameterDefinitionDto>();

        // Flattens three levels: each row in RowInfo, each collection in that row's Values, and
        // each ParameterCalcInfo inside it; order follows those collections' enumeration order.
        foreach (var info in
                 from row in configInfo.RowInfo.Values
                 from x in row.Values
                 from i in x
                 select i)
        {
            result.Add(Create(info));
        }
        return result;
    }

    ParameterDefinitionDto Create(ParameterCalcInfo info)
    {
        // Ordinary parameters carry no formula: the type is Unspecified with an empty expression.
        var formulaDefinition = new FormulaDefinitionDto(FormulaType.Unspecified, string.Empty);
        // Fields pass through unchanged in constructor order; only the conversion is rebuilt, by
        // the shared factory.
        var result = new ParameterDefinitionDto(
            info.Identifier,
            info.Name,
            info.AppName,
            info.Description,
            info.Groups,
            info.Units,
            info.DataType,
            info.FormatString,
            info.MinValue,
            info.MaxValue,
            info.WarningMinValue,
            info.WarningMaxValue,
            info.Frequencies,
            info.IncludesRowData,
            info.IncludesSynchroData,
            conversionDefinitionDtoFactory.Create(info.Conversion),
            formulaDefinition);

        return result;
    }
}
