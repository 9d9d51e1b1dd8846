/*
 * Reads the parameter id as the bits under ParamIdMask shifted right by four, dropping the low
 * nibble; the periodic and synchro block id parsers both rely on it.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class ParamIdParser : IParamIdParser
    {
        public ushort Parse(Word blockIdWord) => (ushort)((blockIdWord.Value & LoggerAndTelemetryHeaderMasks.ParamIdMask) >> 4);
    }
}
