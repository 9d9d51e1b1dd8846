namespace MELRONIX.DataPlatforms.Abstractions.Services;

public interface IService
{
    string Id { get; }

    string Name { get; }

    ServiceState State { get; }

    /// <summary>
    /// Initiate gets the host, so a service can reach the host's other services and its provider.
    /// </summary>
    Task Initiate(IServicesHost serviceHost);

    Task Start();

    Task Stop();

    Task Pause();

    Task Resume();

    Task Restart();
}
