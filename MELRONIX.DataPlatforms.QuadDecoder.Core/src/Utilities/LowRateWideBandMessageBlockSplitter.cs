/*
 * Splits a 16-word telemetry block into two blocks holding its first eight and last eight words,
 * as the low-rate path in MessageBlockParser needs.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Utilities
{
    internal sealed class LowRateWideBandMessageBlockSplitter : IMessageBlockSplitter
    {
        private readonly ArrayFunctions<Word> arrayFunctions = new ArrayFunctions<Word>();

        public MessageBlock[] Split(MessageBlock parentMessageBlock)
        {
            // Any other size throws BusinessException. Both halves keep the parent's size type and
            // are marked as telemetry, so their size type says 16 words although each holds eight.
            if (parentMessageBlock.PacketSizeType != PacketSizeType.SixteenWordPacket)
            {
                throw new BusinessException("Only 16-words packets can be split");
            }

            return new[]
            {
                new MessageBlock(parentMessageBlock.PacketSizeType,
                    PacketType.Telemetry,
                    arrayFunctions.Take(parentMessageBlock.Content, 8)),
                new MessageBlock(parentMessageBlock.PacketSizeType,
                    PacketType.Telemetry,
                    arrayFunctions.TakeLast(parentMessageBlock.Content, 8))
            };
        }
    }
}
