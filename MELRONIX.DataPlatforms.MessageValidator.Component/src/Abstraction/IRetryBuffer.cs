/*
 * Retry buffer: Write adds an item, Run and Cancel take a session key, and ready items come back
 * through ItemReady.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System;

    public interface IRetryBuffer
    {
        event EventHandler<IBufferedMessageBlockInfo> ItemReady;

        void Write(IBufferedMessageBlockInfo item);

        void Run(string sessionKey);

        void Cancel(string sessionKey);
    }
}
