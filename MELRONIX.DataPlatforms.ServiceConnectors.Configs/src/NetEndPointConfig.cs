/*
 * Adds a host and port to a named endpoint config, passing the name and detail settings through to
 * the base class.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Configs
{
    using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

    public class NetEndPointConfig : EndpointConfig, INetEndPointConfig
    {
        public NetEndPointConfig(string name, string host, string port, IEndpointDetailConfig? detailConfig) : base(name, detailConfig)
        {
            this.Host = host;
            this.Port = port;
        }

        public string Host { get; }

        /// <summary>
        /// The port is stored as the given string, with no parsing or range check.
        /// </summary>
        public string Port { get; }
    }
}
