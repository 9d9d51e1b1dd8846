/*
 * Places a word's value in bits 32 and up of a 64-bit number and leaves the low 32 bits zero; a
 * value of 5 gives 5 << 32 = 21,474,836,480.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Converters;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Converters
{
    public class QuadBaseNumberConverter : IQuadBaseNumberConverter
    {
        public ulong Convert(Word input)
        {
            return (ulong)input.Value << 32;
        }
    }
}
