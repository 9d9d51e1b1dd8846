/*
 * Contract that extracts the body section of one raw quad.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Builders
{
    internal interface IQuadBodyBuilder
    {
        QuadBodyInfo Build(RawQuad rawQuad);
    }
}
