/*
 * Internal event recording when the listener service started; the time comes from the caller, not
 * the clock.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts.Events
{
    public class NotificationListenerServiceStarted : IInternalEvent
    {
        public NotificationListenerServiceStarted(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; }
    }
}
