/*
 * Two deposit kinds: Absolute is 0 and Difference is 1.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum DepositType
    {
        Absolute,   /* = BC_ABSOLUTE */
        Difference, /* = BC_DIFFERENCE */
    }
}
