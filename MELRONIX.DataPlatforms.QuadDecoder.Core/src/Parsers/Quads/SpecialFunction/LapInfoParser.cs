/*
 * Builds a LapInfo from a message block: content word 1 as its raw value, and word 2 mapped to a
 * lap trigger source type. Words 3 to 5 are joined by the sequence number parser, as high, mid and
 * low word, into the last-lap sequence number; word 0 is not read.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.SpecialFunction
{
    internal sealed class LapInfoParser : ILapInfoParser
    {
        private readonly ILapTriggerSourceTypeParser lapTriggerSourceTypeParser;
        private readonly ISequenceNumberParser lastLapSequenceNumberParser;


        public LapInfoParser(ISequenceNumberParser lastLapSequenceNumberParser, ILapTriggerSourceTypeParser lapTriggerSourceTypeParser)
        {
            this.lastLapSequenceNumberParser = lastLapSequenceNumberParser;
            this.lapTriggerSourceTypeParser = lapTriggerSourceTypeParser;
        }


        public LapInfo Parse(MessageBlock messageBlock)
        {
            return new(messageBlock.Content[1].Value, lapTriggerSourceTypeParser.Parse(messageBlock.Content[2]), lastLapSequenceNumberParser.Parse(messageBlock.Content[3], messageBlock.Content[4], messageBlock.Content[5]));
        }
    }
}
