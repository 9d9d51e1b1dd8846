/*
 * Gives a named publisher service a read-only, ordered list of endpoint configurations.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

public interface IPublisherServiceConfig
{
    string ServiceName { get; }
    
    IReadOnlyList<IEndPointConfig> EndPointConfigs { get; }
}
