/*
 * IsBitSet tests bit pos of a ushort; e.g. 0x8000 with pos 15 gives true.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Extensions
{
    internal static class BitExtensions
    {
        public static bool IsBitSet(this ushort value, int pos)
        {
            return (value & (1 << pos)) != 0;
        }
    }
}
