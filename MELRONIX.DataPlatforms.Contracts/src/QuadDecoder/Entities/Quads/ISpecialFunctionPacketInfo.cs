namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

/// <summary>
/// A block read from a special-function quad.
/// </summary>
public interface ISpecialFunctionPacketInfo : IMessageBlockInfo
{
}

/// <summary>
/// A special-function block of the standard layout (events, PGV id, tune data).
/// </summary>
public interface IStandardSpecialFunctionPacketInfo : ISpecialFunctionPacketInfo
{
}
