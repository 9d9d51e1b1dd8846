using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Utilities
{
    /// <summary>
    /// Runs an action once a trigger of every required type has arrived for its key, with the latest
    /// trigger of each type, in the order the types are required.
    /// </summary>
    public class MultiTriggerAction<TKey, TTrigger>
        where TTrigger : class
    {
        private readonly Type[] requiredTriggerTypes;
        private readonly Action<IReadOnlyList<TTrigger>> action;
        private readonly ILogger logger;
        private readonly TTrigger?[] triggers;
        private readonly object triggerLock = new object();

        public MultiTriggerAction(TKey key, Type[] requiredTriggerTypes, Action<IReadOnlyList<TTrigger>> action, ILogger logger)
        {
            Key = key;
            this.requiredTriggerTypes = requiredTriggerTypes;
            this.action = action;
            this.logger = logger;
            triggers = new TTrigger?[requiredTriggerTypes.Length];
        }

        public event EventHandler<ActionExecutedEventArgs<TKey>>? ActionExecuted;

        public TKey Key { get; }

        public void ActivateTrigger(TTrigger trigger)
        {
            TTrigger[] ready;
            lock (triggerLock)
            {
                // Matching uses the exact runtime type, so a derived or unlisted type is ignored
                // without a log entry. A null trigger throws here. If a type is listed twice, only
                // its first slot ever fills, so the action never runs.
                var index = Array.IndexOf(requiredTriggerTypes, trigger.GetType());
                if (index < 0)
                {
                    return;
                }

                // A later trigger of the same type replaces the earlier one. Slots are never
                // cleared, so once all types have arrived, every further trigger runs the action
                // again with the newest set.
                triggers[index] = trigger;
                if (triggers.Any(t => t is null))
                {
                    return;
                }

                ready = triggers.ToArray()!;
            }

            // The action runs outside the lock, so two threads can run it at once. A failure is
            // logged but not rethrown, and ActionExecuted is then not raised.
            try
            {
                action(ready);
            }
            catch (Exception ex)
            {
                logger.Error($"Action for {Key} failed: {ex.Message}");
                return;
            }

            // DateTime.Now is local time, not UTC.
            ActionExecuted?.Invoke(this, new ActionExecutedEventArgs<TKey>(Key, DateTime.Now));
        }
    }

    public class ActionExecutedEventArgs<TKey> : EventArgs
    {
        public ActionExecutedEventArgs(TKey key, DateTime dateTime)
        {
            Key = key;
            DateTime = dateTime;
        }

        public TKey Key { get; }

        public DateTime DateTime { get; }
    }
}
