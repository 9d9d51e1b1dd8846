/*
 * Contract that cuts a data buffer into the raw quads it contains.
 */
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility
{
    internal interface IDataBufferSplitter
    {
        RawQuad[] Split(DataBuffer dataBuffer);
    }
}
