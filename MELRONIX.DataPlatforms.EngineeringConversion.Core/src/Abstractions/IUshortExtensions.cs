/*
 * Declares the contract for converting a ushort into a Word, with a separate big-endian variant.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    public interface IUshortExtensions
    {
        Word ToWord(ushort value);
        
        Word ToBigEndianWord(ushort value);
    }
}
