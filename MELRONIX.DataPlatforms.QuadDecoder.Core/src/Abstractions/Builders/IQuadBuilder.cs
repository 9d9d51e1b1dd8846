/*
 * Contract that decodes a whole data buffer into an array of decoded quads.
 */
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Builders
{
    internal interface IQuadBuilder
    {
        IBaseQuad[] Build(DataBuffer dataBuffer);
    }
}
