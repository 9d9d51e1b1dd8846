/*
 * Builds a quad's auxiliary data from the last seven words of its raw word array. The quad base
 * word is kept as read and is also converted into a 64-bit base number by the injected converter.
 * The raw quad's timestamp base epoch is carried over unchanged.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Builders;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Converters;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Base;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Builders
{
    internal sealed class AuxSectionBuilder : IAuxSectionBuilder
    {
        private readonly IQuadBaseNumberConverter quadBaseNumberConverter;
        private readonly IArrayFunctions<Word> arrayFunctions;

        public AuxSectionBuilder(IQuadBaseNumberConverter quadBaseNumberConverter)
        {
            this.quadBaseNumberConverter = quadBaseNumberConverter;
            this.arrayFunctions = new ArrayFunctions<Word>();
        }

        public AuxDataInfo Build(RawQuad rawQuad)
        {
            // Positions 0 to 6 below count from the start of this tail, so for a 71-word quad they
            // are source indices 64 to 70.
            var lastSevenWords = arrayFunctions.TakeLast(rawQuad.Words, RetranExQuadConstants.SizeOfQuadAuxSectionInWords);
            // Word 5 is used twice: it is stored raw and it is passed to the base number
            // converter.
            var quadBaseWord = lastSevenWords[5];

            var auxInfo = new AuxDataInfo(
                new DoubleWord(lastSevenWords[0], lastSevenWords[1]),
                lastSevenWords[2],
                lastSevenWords[3],
                lastSevenWords[4],
                quadBaseWord,
                new QuadVersionWord(lastSevenWords[6]),
                quadBaseNumberConverter.Convert(quadBaseWord),
                rawQuad.TimestampBaseEpoch);

            return auxInfo;
        }
    }
}
