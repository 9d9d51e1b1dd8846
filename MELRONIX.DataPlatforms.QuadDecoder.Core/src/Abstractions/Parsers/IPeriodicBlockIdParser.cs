/*
 * Contract that combines a block id word and a block format word with the quad's aux data into
 * periodic block id information.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers
{
    internal interface IPeriodicBlockIdParser
    {
        PeriodicBlockIdInfo Parse(Word blockIdWord, Word blockFormatWord, AuxDataInfo auxDataInfo);
    }
}
