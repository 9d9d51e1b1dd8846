/*
 * Declares the contract for uint helpers: building a big-endian double word, checking a value for
 * error at a bit position, and shifting bits.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    public interface IUintExtensions
    {
        DoubleWord ToBigEndianDoubleWord(uint value);

        bool IsInError(uint value, byte errorBitPosition);

        uint ShiftBits(uint value, int bitsToShift);
    }
}
