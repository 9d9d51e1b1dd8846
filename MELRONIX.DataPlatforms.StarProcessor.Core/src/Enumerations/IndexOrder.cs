/*
 * Incrementing is 0 and so the default; Decrementing is 1.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum IndexOrder
    {
        Incrementing,
        Decrementing
    }
}
