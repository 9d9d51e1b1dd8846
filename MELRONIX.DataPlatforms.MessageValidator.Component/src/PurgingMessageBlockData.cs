/*
 * Holds a buffered message block together with the time its processing started and the time it is
 * due to be purged; the class only stores these three values from its constructor.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using System;

namespace MELRONIX.DataPlatforms.MessageValidator.Component
{
    internal sealed class PurgingMessageBlockData
    {
        public readonly IBufferedMessageBlockInfo BufferedMessageBlockInfo;
        public readonly DateTime ProcessingStartTime;
        public readonly DateTime PurgeTime;

        public PurgingMessageBlockData(IBufferedMessageBlockInfo bufferedMessageBlockInfo, DateTime processingStartTime, DateTime purgeTime)
        {
            this.BufferedMessageBlockInfo = bufferedMessageBlockInfo;
            this.ProcessingStartTime = processingStartTime;
            this.PurgeTime = purgeTime;
        }
    }
}
