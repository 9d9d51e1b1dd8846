/*
 * Builds one listener endpoint for data of type TData from a single endpoint configuration and a
 * logger, so each call yields exactly one endpoint.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions
{
    public interface IByteArrayListenerEndpointFactory<TData>
    {
        IListenerEndpoint<TData> CreateListenEndpoint(ILogger logger, IEndPointConfig endPointConfig);
    }
}
