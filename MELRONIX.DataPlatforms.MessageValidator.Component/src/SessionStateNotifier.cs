using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

namespace MELRONIX.DataPlatforms.MessageValidator.Component
{
    /// <summary>
    /// Each On call raises the matching event with the data source and session key.
    /// </summary>
    internal sealed class SessionStateNotifier : ISessionStateNotifier
    {
        /// <summary>
        /// Raise receives the handler list as it stands at the call, so a handler added or removed
        /// while an event is being raised takes effect only from the next call.
        /// </summary>
        public event EventHandler<SessionStateChangeInfo>? SessionStarted;
        public event EventHandler<SessionStateChangeInfo>? SessionStopped;
        public event EventHandler<SessionStateChangeInfo>? LiveStreamReceivingStarted;
        public event EventHandler<SessionStateChangeInfo>? LiveStreamReceivingCompleted;
        public event EventHandler<SessionStateChangeInfo>? LiveStreamProcessingStarted;
        public event EventHandler<SessionStateChangeInfo>? LiveStreamProcessingCompleted;
        public event EventHandler<SessionStateChangeInfo>? OffloadingReceivingStarted;
        public event EventHandler<SessionStateChangeInfo>? OffloadingReceivingCompleted;
        public event EventHandler<SessionStateChangeInfo>? OffloadingProcessingStarted;
        public event EventHandler<SessionStateChangeInfo>? OffloadingProcessingCompleted;

        public void OnStart(string dataSource, string sessionKey) => Raise(SessionStarted, dataSource, sessionKey);

        /// <summary>
        /// ValidationCache drops every cached entry whose session matches sessionKey on this event,
        /// so the key must equal the one the entries were created with.
        /// </summary>
        public void OnStop(string dataSource, string sessionKey) => Raise(SessionStopped, dataSource, sessionKey);

        public void OnLiveStreamReceivingStarted(string dataSource, string sessionKey) => Raise(LiveStreamReceivingStarted, dataSource, sessionKey);

        public void OnLiveStreamReceivingCompleted(string dataSource, string sessionKey) => Raise(LiveStreamReceivingCompleted, dataSource, sessionKey);

        public void OnLiveStreamProcessingStarted(string dataSource, string sessionKey) => Raise(LiveStreamProcessingStarted, dataSource, sessionKey);

        public void OnLiveStreamProcessingCompleted(string dataSource, string sessionKey) => Raise(LiveStreamProcessingCompleted, dataSource, sessionKey);

        public void OnOffloadingReceivingStarted(string dataSource, string sessionKey) => Raise(OffloadingReceivingStarted, dataSource, sessionKey);

        public void OnOffloadingReceivingCompleted(string dataSource, string sessionKey) => Raise(OffloadingReceivingCompleted, dataSource, sessionKey);

        public void OnOffloadingProcessingStarted(string dataSource, string sessionKey) => Raise(OffloadingProcessingStarted, dataSource, sessionKey);

        public void OnOffloadingProcessingCompleted(string dataSource, string sessionKey) => Raise(OffloadingProcessingCompleted, dataSource, sessionKey);

        /// <summary>
        /// Handlers run synchronously on the caller's thread. An exception from a handler leaves
        /// the On method and skips later handlers. With no subscriber, no SessionStateChangeInfo is
        /// built.
        /// </summary>
        private void Raise(EventHandler<SessionStateChangeInfo>? handler, string dataSource, string sessionKey) =>
            handler?.Invoke(this, new SessionStateChangeInfo(dataSource, sessionKey));
    }
}
