/*
 * Contract that turns one raw quad into its auxiliary section data.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Builders
{
    internal interface IAuxSectionBuilder
    {
        AuxDataInfo Build(RawQuad rawQuad);
    }
}
