/*
 * Five monotony kinds; Increase, not Unspecified, is 0 and the default.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum Monotony
    {
        Increase,
        Decrease,
        StrictIncrease,
        StrictDecrease,
        Unspecified,
    }
}
