/*
 * Bundles what is needed to build a module: its module kind, the publisher and listener service
 * configurations, and the strategy for spreading publishing.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;

public interface IModuleCreationConfig
{
    public ModuleType ModuleType { get; }
    
    public IReadOnlyList<IPublisherServiceConfig> PublisherServiceConfigs { get; }
    
    public IReadOnlyList<IListenerServiceConfig> ListenerServiceConfigs { get; }
    
    public PublishStrategy PublishStrategy { get; }
}
