/*
 * Declares a mapping from a configuration packet DTO to a mutable list of stream parameter
 * definitions.
 */
using System.Collections.Generic;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories
{
    public interface IParameterDefinitionsFactory
    {
        IList<ParameterDefinition> Create(ConfigurationPacketDto packet);
    }
}
