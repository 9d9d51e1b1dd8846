/*
 * Contract that renders an array of checksum words as a string.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers
{
    internal interface IPgvChecksumParser
    {
        string Parse(Word[] checksumArray);
    }
}
