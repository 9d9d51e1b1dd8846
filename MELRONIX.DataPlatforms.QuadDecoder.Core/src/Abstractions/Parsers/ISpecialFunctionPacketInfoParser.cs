/*
 * Contract that decodes a message block as a special function packet, given the quad's aux data,
 * data source, session key, buffer id and message id.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers
{
    internal interface ISpecialFunctionPacketInfoParser
    {
        ISpecialFunctionPacketInfo Parse(MessageBlock messageBlock, AuxDataInfo auxDataInfo, string dataSource, string sessionKey, ulong dataBufferId, ulong messageId);
    }
}
