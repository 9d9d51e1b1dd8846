/*
 * Decodes a data buffer into quads. The splitter cuts the buffer into raw quads, and each one is
 * checked through its aux section before its body is split into message blocks. A quad is skipped
 * when its version is zero or when its packet flags parse as invalid, so the result can be shorter
 * than the number of raw quads. Each kept quad pairs its message block section with its aux data.
 */
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Builders;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Builders
{
    internal sealed class RetranExQuadBuilder : IRetranExQuadBuilder
    {
        private readonly IDataBufferSplitter splitter;
        private readonly IQuadBodyBuilder bodyBuilder;
        private readonly IAuxSectionBuilder auxSectionBuilder;
        private readonly IMessageBlocksFactory messageBlocksFactory;
        private readonly IPacketFlagParser packetFlagsWordParser;
        private readonly ArrayFunctions<IBaseQuad> arrayFunctions;

        public RetranExQuadBuilder(IDataBufferSplitter splitter,
            IQuadBodyBuilder bodyBuilder,
            IAuxSectionBuilder auxSectionBuilder,
            IMessageBlocksFactory messageBlocksFactory,
            IPacketFlagParser packetFlagsWordParser)
        {
            this.splitter = splitter;
            this.bodyBuilder = bodyBuilder;
            this.auxSectionBuilder = auxSectionBuilder;
            this.messageBlocksFactory = messageBlocksFactory;
            this.packetFlagsWordParser = packetFlagsWordParser;
            this.arrayFunctions = new ArrayFunctions<IBaseQuad>();
        }

        public IBaseQuad[] Build(DataBuffer dataBuffer)
        {
            var rawQuads = splitter.Split(dataBuffer);
            // Sized for the case where every raw quad is kept; index counts the slots actually
            // filled.
            var retranQuads = new IBaseQuad[rawQuads.Length];
            var index = 0;

            foreach (var rawQuad in rawQuads)
            {
                var auxSectionInfo = auxSectionBuilder.Build(rawQuad);
                // A zero version is rejected before any flag parsing or body building takes place.
                if (auxSectionInfo.QuadVersion.Version == 0) continue;

                var packetFlags = packetFlagsWordParser.Parse(auxSectionInfo.PacketFlags);
                if (!packetFlags.IsValid) continue;
                var quadBodyInfo = bodyBuilder.Build(rawQuad);
                // The packet size type read from the flags tells the factory how to cut the body
                // into message blocks.
                var messageBlocks = messageBlocksFactory.Create(new MessageBlockFactoryOptions(quadBodyInfo, packetFlags.PacketSizeType));

                var messageBlockSection = new MessageBlockSection(messageBlocks);
                retranQuads[index] = new RetranExBaseQuad(messageBlockSection, auxSectionInfo);
                index++;
            }

            // Trims the unfilled tail; for example, 5 raw quads with 2 skipped return the first 3
            // slots.
            return arrayFunctions.Take(retranQuads, index);
        }
    }
}
