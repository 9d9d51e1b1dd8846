/*
 * Pairs a publishing service's name with a list of endpoint configs, so one publisher can target
 * several endpoints; both values are fixed at construction.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Configs
{
    using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

    using System.Collections.Generic;

    public class PublishingServiceConfig : IPublisherServiceConfig
    {
        public PublishingServiceConfig(
            string serviceName,
            IReadOnlyList<IEndPointConfig> endPointConfigs)
        {
            this.ServiceName = serviceName;
            // The caller's list is kept by reference, not copied.
            this.EndPointConfigs = endPointConfigs;
        }

        public string ServiceName { get; }

        public IReadOnlyList<IEndPointConfig> EndPointConfigs { get; }
    }
}
