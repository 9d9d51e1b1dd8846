/*
 * Image content kinds, with EUndefined at 0 as the default.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ImageContents
    {
        EUndefined,
        ECode,
        EData,
        EConfig,
        EConfigAndData
    }
}
