/*
 * Publisher lifecycle states, numbered as in EndpointState; IPublisher<T> reports the current one.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;

public enum PublisherState
{
    None = 0,
    Initiated = 1,
    Running = 2,
    Stopped = 3,
    Paused = 4
}
