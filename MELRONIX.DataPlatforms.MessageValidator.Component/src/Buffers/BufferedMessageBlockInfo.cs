/*
 * Wraps a message block for the retry buffer, giving it a fresh id and local creation time and
 * copying the session key and data source from the wrapped block. Each BufferToRetry call records
 * a reason with the current local time, both as the latest entry and on a stack that grows by one
 * per attempt. It then hands the wrapper itself to the retry buffer, whose Write reads the stack's
 * count to decide between requeueing and purging.
 */
#nullable enable
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.MessageValidator.Component.Buffers
{
    [ExcludeFromCodeCoverage]
    internal sealed class BufferedMessageBlockInfo : IBufferedMessageBlockInfo
    {
        private readonly IRetryBuffer retryBuffer;

        public BufferedMessageBlockInfo(
            IRetryBuffer retryBuffer,
            IMessageBlockInfo messageBlockInfo)
        {
            this.retryBuffer = retryBuffer;
            BufferingInfo = new Stack<(BufferReason, DateTime)>();
            CreationTime = DateTime.Now;
            // A new id per wrapper lets the retry buffer skip a second hold of the same wrapper
            // within one session.
            Id = Guid.NewGuid();
            MessageBlockInfo = messageBlockInfo;
            SessionKey = messageBlockInfo.SessionKey;
            DataSource = messageBlockInfo.DataSource;
        }

        public string SessionKey { get; }

        public string DataSource { get; }

        public IMessageBlockInfo MessageBlockInfo { get; }

        public DateTime CreationTime { get; }

        public Stack<(BufferReason BufferReason, DateTime BufferTime)> BufferingInfo { get; }

        public (BufferReason BufferReason, DateTime BufferTime) LastBufferInfo { get; private set; }

        public Guid Id { get; }

        public void BufferToRetry(BufferReason bufferReason)
        {
            var info = (bufferReason, DateTime.Now);
            LastBufferInfo = info;
            // Push comes before Write because the retry buffer compares the stack count with the
            // session's run count, so this attempt must already be counted.
            BufferingInfo.Push(info);
            retryBuffer.Write(this);
        }
    }
}
