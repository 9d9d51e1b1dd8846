using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;

/// <summary>
/// Gives the handler that decodes batches of data buffers into message block infos.
/// </summary>
public interface IDataBufferHandlerFactory : IFactory<DataBufferHandlerFactoryOption, IDataBufferHandler>
{
}
