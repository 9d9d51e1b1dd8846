/*
 * Builds NetMQ endpoints from generic endpoint configs: one listener per call, or one publisher
 * per config in a list. A config without a NetMqEndpointDetailConfig throws a BusinessException.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Config;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Infra;

namespace MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent
{
    [ExcludeFromCodeCoverage]
    public class NetMqEndpointFactory : IModuleEndpointFactory<byte[]>, IByteArrayPublisherEndpointFactory<byte[]>, IByteArrayListenerEndpointFactory<byte[]>
    {
        public IListenerEndpoint<byte[]> CreateListenEndpoint(ILogger logger, IEndPointConfig endPointConfig)
        {
            // The listener's config must also be an INetEndPointConfig, because host and port come
            // from it; if either cast fails, it throws.
            return new NetMqEndpoint(logger, endPointConfig as INetEndPointConfig ?? 
                                    throw new BusinessException("NetMQ detail config is invalid"),
                endPointConfig.DetailConfig as NetMqEndpointDetailConfig ??
                throw new BusinessException("NetMQ detail config is invalid"), ServiceMode.Listener);
        }

        public IReadOnlyList<IPublishEndpoint<byte[]>> CreatePublishEndpoint(ILogger logger, IEnumerable<IEndPointConfig> endPointConfigs)
        {
            // Cast throws InvalidCastException for any config that is not an INetEndPointConfig.
            // ToList builds every endpoint now, so a bad config fails here rather than on first
            // use.
            return endPointConfigs.Cast<INetEndPointConfig>().Select(i => new NetMqEndpoint(logger, i,
                i.DetailConfig as NetMqEndpointDetailConfig ??
                throw new BusinessException("NetMQ detail config is invalid"), ServiceMode.Publisher)).ToList();
        }
    }
}
