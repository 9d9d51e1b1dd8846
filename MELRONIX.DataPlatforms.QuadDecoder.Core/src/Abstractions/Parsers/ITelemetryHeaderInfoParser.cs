using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

/// <summary>
/// Reads the header of a telemetry message block.
/// </summary>
internal interface ITelemetryHeaderInfoParser : IParser<TelemetryPacketMessageBlock, IDataPacketHeaderInfo>
{
}
