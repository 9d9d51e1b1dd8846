using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;

namespace MELRONIX.DataPlatforms.MessageValidator.Component
{
    /// <summary>
    /// Drops a block that can no longer be validated: counts it, releases it and logs it.
    /// </summary>
    internal sealed class InvalidDataPurgingStrategy : IInvalidDataPurgingStrategy
    {
        private readonly ILogger logger;
        private readonly IMessageValidatorMetricUpdater messageValidatorMetricUpdater;

        public InvalidDataPurgingStrategy(ILogger logger, IMessageValidatorMetricUpdater messageValidatorMetricUpdater)
        {
            this.logger = logger;
            this.messageValidatorMetricUpdater = messageValidatorMetricUpdater;
        }

        public void Purge(IBufferedMessageBlockInfo messageBlockInfos, DateTime startProcessingTime)
        {
            // The name and retry count are read before the block is disposed below.
            var type = messageBlockInfos.MessageBlockInfo.GetType().Name;
            var retryTimes = messageBlockInfos.BufferingInfo.Count;
            messageValidatorMetricUpdater.IncPurgedMessageCount(messageBlockInfos.SessionKey, messageBlockInfos.DataSource, type, retryTimes.ToString());
            (messageBlockInfos.MessageBlockInfo as IDisposable)?.Dispose();
            // The round-trip "O" format keeps the creation time's full precision and its kind.
            logger.Debug($"Purged {type} of session {messageBlockInfos.SessionKey} after {retryTimes} retries " +
                $"({messageBlockInfos.LastBufferInfo.BufferReason}), waiting since {messageBlockInfos.CreationTime:O}");
        }
    }
}
