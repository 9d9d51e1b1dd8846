/*
 * Wraps a message block as a telemetry packet view, copying its first four content words into
 * named read-only fields alongside the supplied auxiliary data info.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry
{
    [ExcludeFromCodeCoverage]
    public class TelemetryPacketMessageBlock
    {
        public readonly AuxDataInfo AuxDataInfo;
        public readonly Word InitialWord;
        public readonly Word BlockFormatWord;
        public readonly Word DeltaSequenceB35ToB20Word;
        public readonly Word DeltaSequenceB19ToB4Word;

        /// <summary>
        /// Reads Content positions 0 through 3 by fixed index, so the block needs at least four
        /// words; any later words are ignored here.
        /// </summary>
        public TelemetryPacketMessageBlock(MessageBlock messageBlock, AuxDataInfo auxDataInfo)
        {
            this.AuxDataInfo = auxDataInfo;
            this.InitialWord = messageBlock.Content[0];
            this.BlockFormatWord = messageBlock.Content[1];
            this.DeltaSequenceB35ToB20Word = messageBlock.Content[2];
            this.DeltaSequenceB19ToB4Word = messageBlock.Content[3];
            this.AuxDataInfo = auxDataInfo;

        }
    }
}
