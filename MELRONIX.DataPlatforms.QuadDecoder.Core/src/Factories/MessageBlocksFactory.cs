/*
 * Cuts a quad body's words into typed message blocks, producing either many fixed-size small
 * blocks or one block spanning the whole body, depending on the packet size type.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Validators;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Factories;

internal sealed class MessageBlocksFactory : IMessageBlocksFactory
{
    private readonly IPacketTypeParser packetTypeParser;
    /// <summary>
    /// Helper used to slice the body's word array into per-block sub-arrays.
    /// </summary>
    private readonly ArrayFunctions<Word> arrayFunctions;

    public MessageBlocksFactory(IPacketTypeParser packetTypeParser)
    {
        this.packetTypeParser = packetTypeParser;
        this.arrayFunctions = new();
    }

    public MessageBlock[] Create(MessageBlockFactoryOptions options)
    {
        switch (options.PacketSizeType)
        {
            case PacketSizeType.SixteenWordPacket:
            {
                // The array length is the word count divided by the small block size; for a size
                // of B and 3B words, the loop visits offsets 0, B and 2B and fills indexes 0, 1
                // and 2.
                var messageBlocks = new MessageBlock[options.QuadBodyInfo.Words.Length / RetranExQuadConstants.SmallMessageBlockSize];
                for (int i = 0; i < options.QuadBodyInfo.Words.Length; i += RetranExQuadConstants.SmallMessageBlockSize)
                {
                    // The block's packet type is parsed from its first word, the one at offset i.
                    var packetType = this.packetTypeParser.Parse(arrayFunctions.SkipTake(options.QuadBodyInfo.Words, i, 1)[0]);
                    Word[] words = arrayFunctions.SkipTake(options.QuadBodyInfo.Words, i, RetranExQuadConstants.SmallMessageBlockSize);
                    int mbIndex = i / RetranExQuadConstants.SmallMessageBlockSize;
                    messageBlocks[mbIndex] = new MessageBlock(options.PacketSizeType, packetType, words);
                }

                return messageBlocks;
            }
            // A large packet becomes a single block holding all body words, typed by the body's
            // first word.
            case PacketSizeType.SixtyFourWordPacket:
                return [
                    new MessageBlock(options.PacketSizeType,
                        this.packetTypeParser.Parse(options.QuadBodyInfo.Words[0]),
                        options.QuadBodyInfo.Words)
                ];
            // Any other size type, including an undefined enum value, is rejected with a
            // BusinessException.
            default:
                throw new BusinessException("The packet size type is invalid.");
        }
    }
}
