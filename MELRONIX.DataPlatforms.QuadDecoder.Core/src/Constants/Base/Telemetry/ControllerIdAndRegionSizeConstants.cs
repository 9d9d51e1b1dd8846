namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Base.Telemetry;

/// <summary>
/// Represents constants related to the region size and the number of blocks in a row.
/// </summary>
internal static class ControllerIdAndRegionSizeConstants
{
    /// <summary>
    /// Represents the maximum number of words in a region.
    /// </summary>
    public const ushort MaxNumberOfWordsInRegion = 58;

    /// <summary>
    /// Represents the maximum number of blocks in a row.
    /// </summary>
    public const ushort MaxBlocksInRow = 256;
}
