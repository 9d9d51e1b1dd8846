/*
 * Contract that builds one 64-bit sequence number from hi, mid and lo words.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;

internal interface ISequenceNumberParser
{
    ulong Parse(Word hiWord, Word midWord, Word loWord);
}
