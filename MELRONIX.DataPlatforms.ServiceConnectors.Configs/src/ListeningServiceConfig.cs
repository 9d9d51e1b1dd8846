/*
 * Pairs a listening service's name with its endpoint setting, both fixed at construction.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Configs
{
    using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

    public class ListeningServiceConfig : IListenerServiceConfig
    {
        public ListeningServiceConfig(string serviceName, IEndPointConfig endPointConfigs)
        {
            this.ServiceName = serviceName;
            this.EndPointConfigs = endPointConfigs;
        }

        public string ServiceName { get; }

        /// <summary>
        /// Holds exactly one endpoint config, unlike the publishing config, which holds a list of
        /// them.
        /// </summary>
        public IEndPointConfig EndPointConfigs { get; }
    }
}
