/*
 * Unknown is 0 and the default; Limit1 and Limit2 follow.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum LimitType
    {
        Unknown,
        Limit1,
        Limit2
    }
}
