/*
 * Supplies the whole connector configuration through a single, parameterless Provide call.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Providers
{
    public interface IConnectorConfigProvider
    {
        IConnectorConfig Provide();
    }
}
