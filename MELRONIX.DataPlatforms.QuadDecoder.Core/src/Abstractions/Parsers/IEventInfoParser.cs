/*
 * Contract that parses an event packet payload into two events, returned as the hi and lo pair.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers
{
    internal interface IEventInfoParser
    {
        (EventInfo hi, EventInfo lo) Parse(Word[] eventPacketPayload);
    }
}
