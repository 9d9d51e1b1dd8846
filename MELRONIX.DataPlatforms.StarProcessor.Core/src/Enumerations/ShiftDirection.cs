/*
 * Left is 0 and the default; Right is 1.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ShiftDirection
    {
        Left,
        Right
    }
}
