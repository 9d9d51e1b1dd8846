/*
 * Turns each group entry in the configuration into a group definition, nesting child groups to any
 * depth.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Factories;

public class GroupDefinitionDtoFactory : IGroupDefinitionDtoFactory
{
    public IEnumerable<GroupDefinitionDto> CreateGroupDefinitions(ICfgResultInfo configInfo)
    {
        return from groupCalcInfo in configInfo.GroupCalcInfo.Values
               select Create(groupCalcInfo);
    }

    static GroupDefinitionDto Create(GroupCalcInfo groupCalcInfo)
    {
        // Recursion: each child goes through this same method, so a group whose Groups is empty
        // ends the descent; a group with two children, each holding one child, yields a tree three
        // levels deep.
        var groups = (
            from g in groupCalcInfo.Groups
            select Create(g))
            .ToArray();

        return new GroupDefinitionDto(
            identifier: groupCalcInfo.Identifier,
            name: groupCalcInfo.Name,
            applicationName: groupCalcInfo.AppName,
            description: groupCalcInfo.Description,
            groups: groups);
    }
}
