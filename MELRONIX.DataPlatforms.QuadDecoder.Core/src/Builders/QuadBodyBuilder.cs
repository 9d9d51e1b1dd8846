/*
 * Takes the first 64 words of a raw quad as its body, so the seven trailing auxiliary words read
 * by AuxSectionBuilder stay out of it.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Builders;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Base;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Builders
{
    internal sealed class QuadBodyBuilder : IQuadBodyBuilder
    {
        private readonly ArrayFunctions<Contracts.QuadDecoder.Entities.Base.Word> arrayFunctions = new();

        public QuadBodyInfo Build(RawQuad rawQuad) => new(arrayFunctions.Take(rawQuad.Words, RetranExQuadConstants.SizeOfQuadBodyInWords));
    }
}
