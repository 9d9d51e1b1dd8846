using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Converters;

internal interface IQuadBaseNumberConverter
{
    /// <summary>
    /// Converts the quad base word to the 64-bit base sequence number.
    /// </summary>
    ulong Convert(Word input);
}
