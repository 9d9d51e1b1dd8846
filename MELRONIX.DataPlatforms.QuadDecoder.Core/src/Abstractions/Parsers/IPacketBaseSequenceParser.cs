/*
 * Contract that computes a data packet's base sequence number from its header and the quad's aux
 * data.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

internal interface IPacketBaseSequenceParser
{
    ulong Parse(IDataPacketHeaderInfo headerInfo, AuxDataInfo auxDataInfo);
}
