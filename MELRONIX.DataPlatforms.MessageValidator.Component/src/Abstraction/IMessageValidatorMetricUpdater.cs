/*
 * Counter increments for discarded, purged, and retry-buffer incoming and outgoing messages, each
 * labelled by session, data source and type.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    public interface IMessageValidatorMetricUpdater
    {
        void IncDiscardMessageCount(string session, string dataSource, string type, double value = 1);

        /// <summary>
        /// Retry count is passed as a string label, and value defaults to 1, so a caller counting
        /// one message can omit it.
        /// </summary>
        void IncPurgedMessageCount(string session, string dataSource, string type, string retryTimes, double value = 1);

        void IncRetryBufferIncomeCount(string session, string dataSource, string type, string retryTimes, string reason, double value = 1);

        void IncRetryBufferedOutgoingCount(string session, string dataSource, string type, string retryTimes, string reason, double value = 1);
    }
}
