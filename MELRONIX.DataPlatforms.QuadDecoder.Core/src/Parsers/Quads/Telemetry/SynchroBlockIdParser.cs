/*
 * Reads a synchro block id word into its parameter id, through the shared parameter id parser, and
 * an active flag that is true when any bit under IsSynchroActiveMask is set.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class SynchroBlockIdParser : ISynchroBlockIdParser
    {
        private readonly IParamIdParser paramIdParser;

        public SynchroBlockIdParser(IParamIdParser paramIdParser)
        {
            this.paramIdParser = paramIdParser;
        }

        public SynchroBlockIdInfo Parse(Word input)
        {
            return new SynchroBlockIdInfo(this.paramIdParser.Parse(input), (input.Value & LoggerAndTelemetryHeaderMasks.IsSynchroActiveMask) != 0);
        }
    }
}
