/*
 * Splits one message block into a read-only list; contravariant TIn and covariant TOut let it
 * serve narrower input or wider output types.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using System.Collections.Generic;
    using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

    public interface IMessageBlockInfoSplitter<in TIn, out TOut>
        where TIn : IMessageBlockInfo
    {
        IReadOnlyList<TOut> Split(TIn messageBlockInfo);
    }
}
