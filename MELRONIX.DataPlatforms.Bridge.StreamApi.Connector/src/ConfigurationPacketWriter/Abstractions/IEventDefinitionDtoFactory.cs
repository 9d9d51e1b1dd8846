/*
 * Declares a factory that derives a sequence of event definition DTOs from one configuration
 * result info.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions
{
    public interface IEventDefinitionDtoFactory
    {
        IEnumerable<EventDefinitionDto> CreateEventDefinitions(ICfgResultInfo configInfo);
    }
}
