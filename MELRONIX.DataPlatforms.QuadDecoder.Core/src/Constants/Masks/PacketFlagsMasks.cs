namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Masks;

/// <summary>
/// Represents masks for extracting information from packet flags.
/// </summary>
internal static class PacketFlagsMasks
{
    ///<summary>
    /// The mask used to extract the packet size type from the packet flags.
    /// </summary>
    public const ushort PacketSizeMask = 0b0000000000000001;

    /// <summary>
    /// The mask used to extract the invalid quad flag from the packet flags.
    /// </summary>
    public const ushort InvalidQuadMask = 0b0000000000000010;
}
