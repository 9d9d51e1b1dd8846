
namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Builders;

/// <summary>
/// Builds the quads of a RetranQuadEx data buffer.
/// </summary>
internal interface IRetranExQuadBuilder : IQuadBuilder
{
}
