/*
 * Single-bit ulong flags with the values 128, 1024 and 256; because each is a distinct bit, they
 * can be combined and tested with bitwise operators.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Constants
{
    internal static class IdObjectParameterTypeConstants
    {
        public const ulong EcuParameter = (ulong)1 << 7;
        public const ulong VirtualParameter = (ulong)1 << 10;
        public const ulong CANParameter = (ulong)1 << 8;
    }
}
