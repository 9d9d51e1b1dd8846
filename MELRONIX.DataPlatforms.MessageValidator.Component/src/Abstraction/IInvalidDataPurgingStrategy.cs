/*
 * Purges a single buffered message block, given the time processing started.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System;

    public interface IInvalidDataPurgingStrategy
    {
        void Purge(IBufferedMessageBlockInfo messageBlockInfos, DateTime startProcessingTime);
    }
}
