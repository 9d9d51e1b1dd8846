/*
 * A quad exposes its MessageBlockSection and its AuxDataInfo.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

public interface IBaseQuad
{
    MessageBlockSection MessageBlockSection { get; }
    AuxDataInfo AuxDataInfo { get; }
}
