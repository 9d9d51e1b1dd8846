/*
 * Assembles one configuration packet from a parsed configuration and the target session and data
 * source. Each kind of definition comes from its own injected factory, and this class only
 * combines their outputs and fills in the packet's fixed fields.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Factories;

public class ConfigurationPacketDtoFactory : IConfigurationDtoFactory
{
    readonly IParameterDefinitionDtoFactory parameterDefinitionDtoFactory;
    readonly IEventDefinitionDtoFactory eventDefinitionDtoFactory;
    readonly IGroupDefinitionDtoFactory groupDefinitionDtoFactory;
    readonly IVirtualDefinitionDtoFactory virtualDefinitionDtoFactory;

    public ConfigurationPacketDtoFactory(
        IParameterDefinitionDtoFactory parameterDefinitionDtoFactory,
        IEventDefinitionDtoFactory eventDefinitionDtoFactory,
        IGroupDefinitionDtoFactory groupDefinitionDtoFactory,
        IVirtualDefinitionDtoFactory virtualDefinitionDtoFactory)
    {
        this.parameterDefinitionDtoFactory = parameterDefinitionDtoFactory;
        this.eventDefinitionDtoFactory = eventDefinitionDtoFactory;
        this.groupDefinitionDtoFactory = groupDefinitionDtoFactory;
        this.virtualDefinitionDtoFactory = virtualDefinitionDtoFactory;
    }

    public ConfigurationPacketDto Create(
        ICfgResultInfo configInfo,
        IDataSourceInfo dataSourceInfo)
    {
        // Ordinary parameters come first and virtual ones follow in the same array; the capacity
        // is preset to the exact total so the list never grows while filling.
        var parameterDefs = parameterDefinitionDtoFactory.CreateParameterDefinitions(configInfo).ToList();
        var virtualDefs = virtualDefinitionDtoFactory.CreateVirtualDefinitions(configInfo).ToList();
        var parameters = new List<ParameterDefinitionDto>(parameterDefs.Count + virtualDefs.Count);
        parameters.AddRange(parameterDefs);
        parameters.AddRange(virtualDefs);

        // The configuration id, the definition arrays, the session key and the data source vary
        // per call; every trailing literal argument is the same for all packets built here.
        var packet = new ConfigurationPacketDto(
            configInfo.Id.ToString(),
            parameters.ToArray(),
            eventDefinitionDtoFactory.CreateEventDefinitions(configInfo).ToArray(),
            groupDefinitionDtoFactory.CreateGroupDefinitions(configInfo).ToArray(),
            dataSourceInfo.SessionKey,
            dataSourceInfo.DataSource,
            0,
            string.Empty,
            0,
            false,
            1,
            1,
            false);
        return packet;
    }
}
