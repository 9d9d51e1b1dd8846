using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;

/// <summary>
/// Cuts a quad body into its message blocks.
/// </summary>
internal interface IMessageBlocksFactory : IFactory<MessageBlockFactoryOptions, MessageBlock[]>
{
}
