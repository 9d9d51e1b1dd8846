using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

public interface IListener
{
    ListenerState State { get; }

    /// <summary>
    /// Initiate prepares the listener before Start, as the ListenerState order None, Initiated,
    /// Running shows.
    /// </summary>
    void Initiate();

    void Start();

    void Pause();

    void Resume();

    void Stop();
}
