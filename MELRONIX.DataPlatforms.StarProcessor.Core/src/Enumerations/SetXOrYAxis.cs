/*
 * Selects X, which is 0, or Y, which is 1.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum SetXOrYAxis
    {
        X,
        Y
    }
}
