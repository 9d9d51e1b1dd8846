/*
 * Holds an endpoint's name and optional detail settings, both read-only once the constructor sets
 * them.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Configs
{
    using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

    public class EndpointConfig : IEndPointConfig
    {
        /// <summary>
        /// Chains to the two-argument constructor with null, so DetailConfig is null for endpoints
        /// built this way.
        /// </summary>
        public EndpointConfig(string name) : this(name, null) { }

        public EndpointConfig(string name, IEndpointDetailConfig? detailConfig)
        {
            this.Name = name;
            this.DetailConfig = detailConfig;
        }

        public string Name { get; }

        public IEndpointDetailConfig? DetailConfig { get; }
    }
}
