/*
 * Writes checksum words as one uppercase hex string with no zero padding, so 0x0A0B then 0x000C
 * gives "A0BC"; an empty array gives an empty string.
 */
using System.Linq;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.SpecialFunction
{
    internal sealed class PgvChecksumParser : IPgvChecksumParser
    {
        public string Parse(Word[] checksumArray)
        {
            return checksumArray.Aggregate(string.Empty, (current, checksumWord) => $"{current}{checksumWord.Value:X}");
        }
    }
}
