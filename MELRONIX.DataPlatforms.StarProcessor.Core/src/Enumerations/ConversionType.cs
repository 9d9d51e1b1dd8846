/*
 * Unknown is 0 and therefore the default conversion kind.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ConversionType
    {
        Unknown,
        Free,
        Rational,
        Text,
        Table
    } /* was Conv in TP5ConversionType */
}
