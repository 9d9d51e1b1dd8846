using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

/// <summary>
/// Reads the packet type from the first word of a message block.
/// </summary>
internal interface IPacketTypeParser : IParser<Word, PacketType>
{
}
