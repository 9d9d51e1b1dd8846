using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

/// <summary>
/// Reads the block format word of a telemetry header.
/// </summary>
internal interface IBlockFormatParser : IParser<Word, BlockFormatInfo>
{
}
