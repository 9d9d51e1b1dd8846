namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Configs;

/// <summary>
///Represents the level of batch decoding for quad data processing.
/// </summary>
public enum BatchDecodingLevel
{
    /// <summary>
    /// The levels are listed in increasing order of batch decoding.
    /// </summary>
    None,
    Medium,
    High,
    ExtraHigh
}
