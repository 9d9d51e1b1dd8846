/*
 * Three lock levels, from Unlocked at 0 to Enhanced at 2.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum RDALockLevel
    {
        Unlocked,
        Locked,
        Enhanced
    }
}
