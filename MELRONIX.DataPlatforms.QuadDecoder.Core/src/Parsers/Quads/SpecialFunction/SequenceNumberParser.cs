/*
 * Joins three 16-bit words into one value: high word in bits 32 to 47, then mid, then low. For
 * example, 0x0001, 0x0002 and 0x0003 give 0x100020003.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads.SpecialFunction
{
    internal sealed class SequenceNumberParser : ISequenceNumberParser
    {
        public ulong Parse(Word hiWord, Word midWord, Word loWord)
        {
            return ((ulong)hiWord.Value << 32) + (uint)(loWord.Value | (midWord.Value << 16));
        }
    }
}
