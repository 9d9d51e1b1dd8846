/*
 * Declares a factory that derives a sequence of group definition DTOs from one configuration
 * result info.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions
{
    public interface IGroupDefinitionDtoFactory
    {
        IEnumerable<GroupDefinitionDto> CreateGroupDefinitions(ICfgResultInfo configInfo);
    }
}
