/*
 * Contract that divides an event packet payload into two word arrays.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility
{
    internal interface IEventInfoSplitter
    {
        Tuple<Word[], Word[]> Split(Word[] eventPacketPayload);
    }
}
