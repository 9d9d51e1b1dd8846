/*
 * Endpoint lifecycle states, numbered value for value the same as ListenerState and
 * PublisherState.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;

public enum EndpointState
{
    None = 0,
    Initiated = 1,
    Running = 2,
    Stopped = 3,
    Paused = 4
}
