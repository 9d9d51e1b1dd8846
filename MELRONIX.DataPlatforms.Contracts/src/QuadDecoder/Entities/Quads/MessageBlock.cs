/*
 * Holds one decoded packet: its size type, its packet type and its word content, plus a sequence
 * number derived once in the constructor.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

[ExcludeFromCodeCoverage]
public class MessageBlock
{
    public readonly PacketSizeType PacketSizeType;
    public readonly PacketType PacketType;
    public readonly Word[] Content;
    public readonly string SequenceNumber;

    public MessageBlock(PacketSizeType packetSizeType, PacketType packetType, Word[] content)
    {
        PacketSizeType = packetSizeType;
        PacketType = packetType;
        Content = content;
        // Content must hold at least four words, because indices 2 and 3 are combined into a
        // DoubleWord and turned into a string.
        SequenceNumber = new DoubleWord(Content[2], Content[3]).ToString();
    }
}
