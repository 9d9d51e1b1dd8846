/*
 * Names an endpoint and attaches the detail settings that configure it.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs
{
    public interface IEndPointConfig
    {
        string Name { get; }

        IEndpointDetailConfig DetailConfig { get; }
    }
}
