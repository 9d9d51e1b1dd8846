using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Factories;

public class VirtualDefinitionDtoFactory : IVirtualDefinitionDtoFactory
{
    readonly IConversionDefinitionDtoFactory conversionDefinitionDtoFactory;

    public VirtualDefinitionDtoFactory(IConversionDefinitionDtoFactory conversionDefinitionDtoFactory)
    {
        this.conversionDefinitionDtoFactory = conversionDefinitionDtoFactory;
    }
        
    /// <summary>
    /// Same field mapping as ordinary parameters, except the formula is marked Fdl and carries
    /// the parameter's Function. The null check runs at call time because this is not an iterator
    /// method. The projection itself is lazy, so conversion definitions are rebuilt on each
    /// enumeration.
    /// </summary>
    public IEnumerable<ParameterDefinitionDto> CreateVirtualDefinitions(ICfgResultInfo configInfo)
    {
        if (configInfo == null) { throw new ArgumentNullException(nameof(configInfo)); }

        
        return configInfo
            .VirtualParameterInfo
            .Select(kvp => new ParameterDefinitionDto(
                kvp.Value.Identifier,
                kvp.Value.Name,
                kvp.Value.AppName,
                kvp.Value.Description,
                kvp.Value.Groups,
                kvp.Value.Units,
                kvp.Value.DataType,
                kvp.Value.FormatString,
                kvp.Value.MinValue,
                kvp.Value.MaxValue,
                kvp.Value.WarningMinValue,
                kvp.Value.WarningMaxValue,
                kvp.Value.Frequencies,
                kvp.Value.IncludesRowData,
                kvp.Value.IncludesSynchroData,
                conversionDefinitionDtoFactory.Create(kvp.Value.Conversion),
                new FormulaDefinitionDto(FormulaType.Fdl, kvp.Value.Function)));
    }
}
