/*
 * Extends an endpoint configuration with a host and a port, both held as strings.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs
{
    public interface INetEndPointConfig : IEndPointConfig
    {
        string Host { get; }
        string Port { get; }
    }
}
