namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Abstractions;

/// <summary>
/// The relay as a whole; Start and Stop run synchronously.
/// </summary>
public interface IBroadcastService
{
    void Start();

    void Stop();
}
