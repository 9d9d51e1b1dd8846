using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;

/// <summary>
/// Turns the bytes of one raw quad into its words.
/// </summary>
internal interface IRawQuadWordFactory : IFactory<byte[], Word[]>
{
}
