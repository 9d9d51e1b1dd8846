/*
 * Bundles a MessageBlockSection with an AuxDataInfo as an IBaseQuad; both are taken unchecked by
 * the constructor and exposed through get-only properties.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

[ExcludeFromCodeCoverage]
public class RetranExBaseQuad : IBaseQuad
{
    public RetranExBaseQuad(MessageBlockSection messageBlockSection, AuxDataInfo auxDataInfo)
    {
        MessageBlockSection = messageBlockSection;
        AuxDataInfo = auxDataInfo;
    }

    public MessageBlockSection MessageBlockSection { get; }
    
    public AuxDataInfo AuxDataInfo { get; }
}
