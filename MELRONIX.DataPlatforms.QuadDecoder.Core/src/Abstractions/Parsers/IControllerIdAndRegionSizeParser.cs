using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

/// <summary>
/// Reads the controller id and row region size from the first word of a row header.
/// </summary>
internal interface IControllerIdAndRegionSizeParser : IParser<Word, ControllerIdAndRegionSizeInfo>
{
}
