/*
 * Declares a contract for receiving a read-only batch of validated message block infos, a type
 * taken from the MessageValidator namespace.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;

namespace MELRONIX.DataPlatforms.Contracts.Base
{
    public interface IValidatedMessageBlockInfoHandler
    {
        void Handle(IReadOnlyList<IValidatedMessageBlockInfo> validatedMessageBlockInfos);
    }
}
