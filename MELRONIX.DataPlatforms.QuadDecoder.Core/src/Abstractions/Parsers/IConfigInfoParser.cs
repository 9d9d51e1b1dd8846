using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

/// <summary>
/// Reads the config info of a stats block.
/// </summary>
internal interface IConfigInfoParser : IParser<MessageBlock, ConfigInfo>
{
}
