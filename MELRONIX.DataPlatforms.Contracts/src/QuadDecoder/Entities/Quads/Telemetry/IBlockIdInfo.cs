using System;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

/// <summary>
/// ParamId keeps its old name, but it holds the block id.
/// </summary>
public interface IBlockIdInfo : IDisposable
{
    /// <summary>
    ///     Gets the id of the data stored in the packet.
    /// </summary>
    /// <remarks>
    ///     ParamId was replaced with BlockId.
    ///     For legacy reasons, this property still uses the name of ParamId.
    /// </remarks>
    ushort ParamId { get; }
}
