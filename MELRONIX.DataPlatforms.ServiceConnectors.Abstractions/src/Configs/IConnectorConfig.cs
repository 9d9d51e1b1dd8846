/*
 * Describes a connector's network endpoints together with a separate collection of endpoint detail
 * settings.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs
{
    public interface IConnectorConfig
    {
        IEnumerable<INetEndPointConfig> EndPoints { get; }

        IEnumerable<IEndpointDetailConfig> EndpointDetailConfigs { get; }
    }
}
