/*
 * Gates outgoing data by a lifecycle state. Initiate prepares the publish task, while Start and
 * Stop only switch the state. Publish sends through the task while Running, queues while Paused,
 * and silently drops data in None, Initiated or Stopped. Resume replays the queue in order before
 * returning to Running.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Connecting;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Infra.Enumerations;

namespace MELRONIX.DataPlatforms.ServiceConnectors.Core;

public class BasePublisher<TData>(IPublishTask<TData> publishTask) : IPublisher<TData>
{
    private readonly Queue<TData> publishingDataBytesQueue = [];
    private PublisherState state = PublisherState.None;

    public PublisherState State => state;

    public IPublishTask<TData> PublishTask { get; } = publishTask;

    public void Initiate()
    {
        PublishTask.Initiate();
        state = PublisherState.Initiated;
    }

    public void Pause()
    {
        if (state != PublisherState.Running)
        {
            return;
        }

        state = PublisherState.Paused;
    }

    public void Resume()
    {
        if (state != PublisherState.Paused)
        {
            return;
        }

        // The queue is drained with the state still Paused, so data published during the drain is
        // enqueued and sent by the same loop. An exception from the task stops the drain and
        // leaves the state Paused, with the rest still queued.
        PublishDataInTheQueue();
        state = PublisherState.Running;
    }

    public void Start()
    {
        if (state != PublisherState.Initiated && state != PublisherState.Stopped)
        {
            return;
        }

        // No task call happens here. Start from Paused is ignored, so only Resume leaves Paused.
        state = PublisherState.Running;
    }

    public void Stop()
    {
        if (state != PublisherState.Running)
        {
            return;
        }

        state = PublisherState.Stopped;
    }

    public void Publish(TData data)
    {
        switch (state)
        {
            case PublisherState.None:
            case PublisherState.Initiated:
            case PublisherState.Stopped:
                return;
            case PublisherState.Paused:
                EnqueueMessage(data);
                return;
            case PublisherState.Running:
                Publishing(data);
                return;
        }

        // Only reachable for a state value outside the five named cases.
        throw new BusinessException("the publisher state is invalid");
    }

    private void Publishing(TData data)
    {
        PublishTask.Run(data);
    }

    private void PublishDataInTheQueue()
    {
        while (publishingDataBytesQueue.TryDequeue(out var publishingData))
        {
            Publishing(publishingData);
        }
    }

    private void EnqueueMessage(TData data)
    {
        publishingDataBytesQueue.Enqueue(data);
    }
}
