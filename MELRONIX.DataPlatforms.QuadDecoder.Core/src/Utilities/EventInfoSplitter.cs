/*
 * Cuts an event packet payload into two seven-word arrays taken at offsets 1 and 8, so word 0 goes
 * into neither and the second range follows straight after the first.
 */
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using System;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Utilities
{
    internal sealed class EventInfoSplitter : IEventInfoSplitter
    {
        private readonly ArrayFunctions<Word> arrayFunctions = new ArrayFunctions<Word>();

        public Tuple<Word[], Word[]> Split(Word[] eventPacketPayload) =>
        new Tuple<Word[], Word[]>(arrayFunctions.SkipTake(eventPacketPayload, 1, 7), arrayFunctions.SkipTake(eventPacketPayload, 8, 7));
    }
}
