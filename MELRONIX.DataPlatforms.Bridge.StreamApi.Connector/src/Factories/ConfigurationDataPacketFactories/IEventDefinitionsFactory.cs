/*
 * Declares a mapping from a configuration packet DTO to a mutable list of stream event
 * definitions.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories
{
    public interface IEventDefinitionsFactory
    {
        IList<EventDefinition> Create(ConfigurationPacketDto packet);
    }
}
