/*
 * Tells whether a service listens or publishes; default(ServiceMode) is Listener, value zero.
 */
namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;

public enum ServiceMode
{
    Listener = 0,
    Publisher = 1
}
