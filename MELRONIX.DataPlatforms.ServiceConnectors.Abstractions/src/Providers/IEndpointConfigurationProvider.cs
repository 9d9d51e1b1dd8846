/*
 * Maps an endpoint to its network configuration, which gives a host and port alongside the name
 * and detail settings.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Providers
{
    public interface IEndpointConfigurationProvider
    {
        INetEndPointConfig Provide(IEndPoint endPoint);
    }
}
