/*
 * Reads a config info from a message block: content word 6 as its raw value, and words 7 and 8
 * passed together to a DoubleWord whose value becomes the frequency.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.SpecialFunction
{
    public class ConfigInfoParser :IConfigInfoParser
    {
        public ConfigInfo Parse(MessageBlock messageBlock)
        {
            var frequency = new DoubleWord(messageBlock.Content[7], messageBlock.Content[8]);
            return new ConfigInfo(messageBlock.Content[6].Value,frequency.Value);
        }
    }
}
