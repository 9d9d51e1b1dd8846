/*
 * Describes a message block held back for another try, with its session, data source, creation
 * time and unique id, and a history of buffer reasons with the time of each. BufferToRetry takes
 * the reason for buffering the block again.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System;
    using System.Collections.Generic;
    using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
    using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;

    public interface IBufferedMessageBlockInfo
    {
        string SessionKey { get; }

        string DataSource { get; }

        IMessageBlockInfo MessageBlockInfo { get; }

        DateTime CreationTime { get; }

        /// <summary>
        /// Buffering history stored as reason and time pairs; as a Stack, entries come back in
        /// last-in, first-out order.
        /// </summary>
        Stack<(BufferReason BufferReason, DateTime BufferTime)> BufferingInfo { get; }

        (BufferReason BufferReason, DateTime BufferTime) LastBufferInfo { get; }

        Guid Id { get; }

        void BufferToRetry(BufferReason bufferReason);
    }
}
