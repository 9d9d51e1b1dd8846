/*
 * Declares a mapping from a configuration packet DTO to a mutable list of stream group
 * definitions.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories
{
    public interface IGroupDefinitionsFactory
    {
        IList<GroupDefinition> Create(ConfigurationPacketDto packet);
    }
}
