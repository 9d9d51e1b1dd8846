/*
 * Undefined is 0 and the default; ReadOnly is the last, at 3.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ReadOnlyDataState
    {
        Undefined,
        AsParentGroup,
        Modifiable,
        ReadOnly
    }
}
