/*
 * Lifecycle controls for a publisher that do not depend on the data type; IPublisher<T> builds on
 * them.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

public interface IPublisher
{
    void Initiate();

    void Start();

    void Stop();

    void Pause();

    void Resume();
}
