/*
 * Single-method contract that returns a RoutingConfiguration and takes no arguments.
 */
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

namespace MELRONIX.DataPlatforms.Secu4.RouterComponent.Abstractions;

public interface IRoutingConfigurationProvider
{
    RoutingConfiguration Provide();
}
