using System.Collections.Generic;
using System.Runtime.InteropServices;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.Metrics;

/// <summary>
/// Represents a collection of metric packets.
/// This struct is optimized for binary serialization (Pack=1) and is intended
/// for interop scenarios, such as communication with native environments.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
[MessagePackObject(false)]
public struct MetricPacketCollection
{
    /// <summary>
    /// Gets the collection of metric packets.
    /// </summary>
    [Key(0)]
    public IReadOnlyList<MetricPacket> Packets;
}
