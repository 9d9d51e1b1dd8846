/*
 * Gathers what is needed to create a module: its type, its publishing and listening service
 * configs, and its publish strategy, all read-only after construction.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Configs
{
    using System.Collections.Generic;

    using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

    public class ModuleCreationConfig : IModuleCreationConfig
    {
        public ModuleCreationConfig(
            ModuleType moduleType,
            IReadOnlyList<PublishingServiceConfig> publisherServiceConfigs,
            IReadOnlyList<ListeningServiceConfig> listenerServiceConfigs,
            PublishStrategy publishStrategy)
        {
            // A null list is replaced by an empty one, so callers can enumerate either list
            // without a null check.
            this.PublisherServiceConfigs = publisherServiceConfigs ?? new List<PublishingServiceConfig>();
            this.ListenerServiceConfigs = listenerServiceConfigs ?? new List<ListeningServiceConfig>();
            this.ModuleType = moduleType;
            this.PublishStrategy = publishStrategy;
        }

        public ModuleType ModuleType { get; }

        /// <summary>
        /// IReadOnlyList is covariant, so the concrete-typed lists from the constructor are
        /// assigned to these interface-typed properties without copying.
        /// </summary>
        public IReadOnlyList<IPublisherServiceConfig> PublisherServiceConfigs { get; }

        public IReadOnlyList<IListenerServiceConfig> ListenerServiceConfigs { get; }

        public PublishStrategy PublishStrategy { get; }
    }
}
