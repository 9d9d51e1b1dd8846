using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Shared.Abstractions;

/// <summary>
/// Supplies the consuming configuration: one consuming config per route.
/// </summary>
public interface IConsumingConfigurationProvider
{
    ConsumingConfiguration Provide();
}
