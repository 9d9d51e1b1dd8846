/*
 * Declares a contract for receiving a read-only batch of message block info items, typed by the
 * QuadDecoder entities.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

namespace MELRONIX.DataPlatforms.Contracts.Base
{
    public interface IMessageBlockInfoHandler
    {
        void Handle(IReadOnlyList<IMessageBlockInfo> messageBlockInfos);
    }
}
