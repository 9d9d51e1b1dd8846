/*
 * Publishes through a publish strategy: Initiate prepares the task, and Run takes one item per
 * call.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;

public interface IPublishTask<in T>
{
    IPublishStrategy<T> PublishStrategy { get; }

    void Initiate();

    void Run(T data);
}
