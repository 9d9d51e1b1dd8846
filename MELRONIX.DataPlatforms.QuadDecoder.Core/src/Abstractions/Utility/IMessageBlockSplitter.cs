/*
 * Contract that breaks a parent message block into its child message blocks.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility
{
    internal interface IMessageBlockSplitter
    {
        MessageBlock[] Split(MessageBlock parentMessageBlock);
    }
}
