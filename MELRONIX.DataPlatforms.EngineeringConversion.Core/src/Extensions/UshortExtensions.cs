/*
 * Builds a Word from a 16-bit value in two byte orders. ToWord puts the upper 8 bits in HiByte,
 * while ToBigEndianWord swaps them, so 0xABCD gives HiByte 0xCD and LoByte 0xAB.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions
{
    public class UshortExtensions : IUshortExtensions
    {
        public Word ToBigEndianWord(ushort value)
        {
            return new(hiByte: (byte)(value & 0xFF), loByte: (byte)(value >> 8));
        }

        public Word ToWord(ushort value)
        {
            return new(hiByte: (byte)(value >> 8), loByte: (byte)(value & 0xFF));
        }
    }
}
