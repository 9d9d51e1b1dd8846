/*
 * Builds publish endpoints for TData from a sequence of endpoint configurations and a logger, and
 * returns them as a read-only list whose type matches IPublishStrategy.PublishEndpoints.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions;

public interface IByteArrayPublisherEndpointFactory<in TData>
{
    IReadOnlyList<IPublishEndpoint<TData>> CreatePublishEndpoint(ILogger logger,
        IEnumerable<IEndPointConfig> endPointConfigs);
}
