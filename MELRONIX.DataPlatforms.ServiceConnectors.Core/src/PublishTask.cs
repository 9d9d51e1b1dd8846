/*
 * Forwards initiation and each publish call to the single strategy given at construction, so that
 * strategy alone decides which endpoints receive the data.
 */
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class PublishTask<T> : IPublishTask<T>
{
    public PublishTask(IPublishStrategy<T> publishStrategy)
    {
        PublishStrategy = publishStrategy;
    }

    public IPublishStrategy<T> PublishStrategy { get; }

    public void Initiate()
    {
        PublishStrategy.Initiate();
    }

    public void Run(T data)
    {
        PublishStrategy.Publish(data);
    }
}
