/*
 * Validates batches of buffered message blocks; results come back through the MessageValidated
 * event as a read-only list, since Validate itself returns nothing.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System;
    using System.Collections.Generic;
    using MELRONIX.DataPlatforms.Contracts.MessageValidator;

    public interface IBufferedMessageBlockInfoValidator
    {
        event EventHandler<IReadOnlyList<IValidatedMessageBlockInfo>> MessageValidated;

        void Validate(IReadOnlyList<IBufferedMessageBlockInfo> bufferedMessageBlockInfos);
    }
}
