/*
 * Three trace kinds; Digital is 0 and the default.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum TraceType
    {
        Digital,
        Logical,
        Linear,
    }
}
