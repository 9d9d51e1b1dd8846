/*
 * Contract that decodes one message block into message block info, given the quad's aux data, data
 * source, session key, buffer id and message id.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers
{
    internal interface IMessageBlockParser
    {
        IMessageBlockInfo Parse(MessageBlock input, AuxDataInfo auxDataInfo, string dataSource, string sessionKey, ulong dataBufferId, ulong messageId);
    }
}
