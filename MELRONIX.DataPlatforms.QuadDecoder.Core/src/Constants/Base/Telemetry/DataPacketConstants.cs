namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Base.Telemetry;

internal static class DataPacketConstants
{
    /// <summary>
    /// Represents the size of a "Block Format" word that indicates the packet is Period by 1 Hz for Soft Closed Loop controllers or from 1Hz to 500Hz for Hard Closed Loop controllers.
    /// </summary>
    public const int SizeOfLowRateWideBandPacket = 8;
}
