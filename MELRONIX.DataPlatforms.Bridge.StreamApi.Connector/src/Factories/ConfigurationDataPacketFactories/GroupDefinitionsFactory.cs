/*
 * Builds protobuf group definitions from DTOs, keeping input order and the shape of the nested
 * group tree.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories;

internal class GroupDefinitionsFactory : IGroupDefinitionsFactory
{
    public IList<GroupDefinition> Create(ConfigurationPacketDto packet)
    {
        var groups = new List<GroupDefinition>(packet.GroupDefinitions.Length);

        foreach (var dto in packet.GroupDefinitions)
        {
            var groupDefinition = Create(dto);
            groups.Add(groupDefinition);
        }

        return groups;
    }

    /// <summary>
    /// Recursive: subgroups are built depth-first before their parent, so recursion depth equals
    /// the nesting depth of the DTO tree, and a group without subgroups ends with an empty Groups
    /// list.
    /// </summary>
    private static GroupDefinition Create(GroupDefinitionDto dto)
    {
        var internalGroups = new List<GroupDefinition>();

        foreach (var subGroup in dto.Groups)
        {
            var subGroupDefinition = Create(subGroup);
            internalGroups.Add(subGroupDefinition);
        }

        GroupDefinition groupDefinition = new GroupDefinition
                                {
                                    Identifier = dto.Identifier,
                                    ApplicationName = dto.ApplicationName,
                                    Name = dto.Name,
                                    Description = dto.Description
                                };

        // Children are appended after construction because Groups is a repeated field without a
        // setter.
        groupDefinition.Groups.Add(internalGroups);

        return groupDefinition;
    }
}
