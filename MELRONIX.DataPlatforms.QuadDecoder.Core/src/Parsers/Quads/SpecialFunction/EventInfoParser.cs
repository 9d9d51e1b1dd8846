/*
 * Splits an event packet payload into two word groups, the web event and the grip switch confirm
 * event, and builds an EventInfo from each the same way. Words 0 to 2 of a group go to the
 * sequence number parser as high, mid and low word. Word 3 is taken as its raw value, and words 4
 * to 6 are passed on as Words, so each group needs at least seven words or indexing throws.
 */
using System;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.SpecialFunction
{
    internal sealed class EventInfoParser : IEventInfoParser
    {
        private readonly ISequenceNumberParser sequenceNumberParser;
        private readonly IEventInfoSplitter eventInfoSplitter;


        public EventInfoParser(ISequenceNumberParser sequenceNumberParser, IEventInfoSplitter eventInfoSplitter)
        {
            this.sequenceNumberParser = sequenceNumberParser;
            this.eventInfoSplitter = eventInfoSplitter;
        }


        public (EventInfo, EventInfo) Parse(Word[] eventPacketPayload)
        {
            var (webEvent, gripSwitchConfirmEvent) = eventInfoSplitter.Split(eventPacketPayload);
            // The first element of the result is always built from the splitter's first group, the
            // web event, and the second from the grip switch confirm group.
            return new(new(sequenceNumberParser.Parse(webEvent[0], webEvent[1], webEvent[2]), webEvent[3].Value, webEvent[4], webEvent[5], webEvent[6]), new(sequenceNumberParser.Parse(gripSwitchConfirmEvent[0], gripSwitchConfirmEvent[1], gripSwitchConfirmEvent[2]), gripSwitchConfirmEvent[3].Value, gripSwitchConfirmEvent[4], gripSwitchConfirmEvent[5], gripSwitchConfirmEvent[6]));
        }
    }
}
