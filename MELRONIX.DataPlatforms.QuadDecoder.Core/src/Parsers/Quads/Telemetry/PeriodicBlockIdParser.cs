/*
 * Builds a periodic block's id info from three parts. The parameter id comes from the block id
 * word. The frequency code comes from bits of both header words and the quad sub-version, and the
 * interval is whatever the injected converter gives for that code.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Converters;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.Telemetry
{
    internal sealed class PeriodicBlockIdParser : IPeriodicBlockIdParser
    {
        private readonly IParamIdParser paramIdParser;
        private readonly IFrequencyToIntervalConverter frequencyToIntervalConverter;

        public PeriodicBlockIdParser(IParamIdParser paramIdParser, IFrequencyToIntervalConverter frequencyToIntervalConverter)
        {
            this.paramIdParser = paramIdParser;
            this.frequencyToIntervalConverter = frequencyToIntervalConverter;
        }

        public PeriodicBlockIdInfo Parse(Word blockIdWord, Word blockFormatWord, AuxDataInfo auxDataInfo)
        {
            // Joins the low nibble of the block id word with bits 4 to 7 of the format word's low
            // byte.
            ushort frequencyCodeValue = (ushort)((blockIdWord.Value & 15) |
                                                 (blockFormatWord.Value & 255 & 240));
            var subVersion = auxDataInfo.QuadVersion.SubVersion;
            // A nonzero sub-version sets bit 8 from its lowest bit: sub-version 3 sets it, while 2
            // and 0 leave it clear.
            if (subVersion != 0)
            {
                frequencyCodeValue |= (ushort)((subVersion & 1) << 8);
            }

            FrequencyCode frequencyCode = (FrequencyCode)GetFrequencyCode(frequencyCodeValue);
            ulong interval = frequencyToIntervalConverter.Convert(frequencyCode);

            return new PeriodicBlockIdInfo(paramIdParser.Parse(blockIdWord), frequencyCode, interval);
        }

        /// <summary>
        /// Reads only bits 0 to 3 and bit 8, moving bit 8 down to bit 4, so codes range from 0 to
        /// 31. Example: value 0x105 gives 5 | 16 = 21, while 0x0F5 gives 5.
        /// </summary>
        private static byte GetFrequencyCode(ushort blockIdValue)
        {
            var code = blockIdValue & 15;
            if ((blockIdValue & 256) != 0)
            {
                code |= 16;
            }
            return (byte)code;
        }
    }
}
