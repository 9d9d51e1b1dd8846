/*
 * Gives a named listener service exactly one endpoint configuration.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

public interface IListenerServiceConfig
{
    string ServiceName { get; }

    IEndPointConfig EndPointConfigs { get; }
}
