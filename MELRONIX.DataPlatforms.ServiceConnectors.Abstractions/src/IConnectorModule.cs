/*
 * Creates a module's services from its creation config, a logger, a cancellation token provider
 * and an endpoint factory for TData; a single call returns any number of IService instances.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions;

public interface IConnectorModule<TData>
{
    IEnumerable<IService> CreateServices(IModuleCreationConfig moduleCreationConfig, ILogger logger,
        ICancellationTokenProvider cancellationTokenProvider, IModuleEndpointFactory<TData> moduleEndpointFactory);
}
