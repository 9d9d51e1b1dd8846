/*
 * Four address kinds, numbered 0 to 3 in declared order.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum AddressType
    {
        PBYTE,
        PWORD,
        PLONG,
        DIRECT
    }
}
