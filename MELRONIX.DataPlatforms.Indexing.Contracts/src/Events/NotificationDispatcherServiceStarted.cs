/*
 * Internal event holding a caller-supplied start time; since it is not an IExternalEvent, it has
 * no Domain.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events;

public class NotificationDispatcherServiceStarted : IInternalEvent
{
    public NotificationDispatcherServiceStarted (DateTime dateTime)
    {
        DateTime = dateTime;
    }

    public DateTime DateTime { get; }
}
