/*
 * Wraps an array of message blocks as one section; the array is stored by reference, not copied.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

[ExcludeFromCodeCoverage]
public class MessageBlockSection
{
    public readonly MessageBlock[] MessageBlocks;

    public MessageBlockSection(MessageBlock[] messageBlocks)
    {
        MessageBlocks = messageBlocks;
    }
}
