/*
 * Contract that reads lap information out of one message block of a quad.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers
{
    internal interface ILapInfoParser
    {
        LapInfo Parse(MessageBlock messageBlock);
    }
}
