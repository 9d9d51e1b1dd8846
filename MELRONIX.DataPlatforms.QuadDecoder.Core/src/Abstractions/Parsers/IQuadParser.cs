using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

/// <summary>
/// Decodes a data buffer into the quads that are kept.
/// </summary>
internal interface IQuadParser : IParser<DataBuffer, IBaseQuad[]>
{
}
