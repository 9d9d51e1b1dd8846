/*
 * Builds NATS endpoints from generic endpoint configurations, checking that each one carries
 * network settings and a NATS detail config. Listener endpoints are created one at a time in
 * listener mode, and publisher endpoints are created as a batch in publisher mode. Neither path
 * opens a connection, so callers must still call Initiate on each result.
 */
using System.Collections.Generic;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;
using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Config;
using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Infra;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent
{
    public class NatsEndpointFactory : IModuleEndpointFactory<byte[]>, IByteArrayPublisherEndpointFactory<byte[]>, IByteArrayListenerEndpointFactory<byte[]>
    {
        public IListenerEndpoint<byte[]> CreateListenEndpoint(ILogger logger, IEndPointConfig endPointConfig)
        {
            // Arguments are evaluated left to right, so a config without network settings fails
            // before its detail config is checked. Both failures carry the same message.
            return new NatsEndpoint(endPointConfig as INetEndPointConfig
                                    ?? throw new BusinessException("Nats detail config is invalid"
                                    ), endPointConfig.DetailConfig as NatsEndpointDetailConfig
                                       ?? throw new BusinessException("Nats detail config is invalid"
                                    ), ServiceMode.Listener);
        }

        public IReadOnlyList<IPublishEndpoint<byte[]>> CreatePublishEndpoint(ILogger logger, IEnumerable<IEndPointConfig> endPointConfigs)
        {
            // Cast throws InvalidCastException, not BusinessException, for a config without
            // network settings. ToList builds every endpoint immediately, so one bad config fails
            // the whole call; empty input gives an empty list.
            return endPointConfigs.Cast<INetEndPointConfig>(

                                  )
                                  .Select(i => new NatsEndpoint(i
                                                               , i.DetailConfig as NatsEndpointDetailConfig
                                                                 ?? throw new BusinessException("Nats detail config is invalid"
                                                                 )
                                                               , ServiceMode.Publisher
                                                                )
                                   )
                                  .ToList();
        }
    }
}
