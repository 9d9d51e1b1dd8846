namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions;

/// <summary>
/// One factory for a module's transport: it builds both the listener and the publish endpoints.
/// </summary>
public interface IModuleEndpointFactory<TData> : IByteArrayListenerEndpointFactory<TData>, IByteArrayPublisherEndpointFactory<TData>
{
}
