/*
 * Filters a read-only batch of decoded message blocks; Filter returns nothing, so its effect does
 * not reach the caller as a return value.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System.Collections.Generic;
    using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

    public interface IEssentialsPacketsFilter
    {
        void Filter(IReadOnlyList<IMessageBlockInfo> messageBlockInfos);
    }
}
