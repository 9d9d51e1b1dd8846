namespace MELRONIX.DataPlatforms.Abstractions;

/// <summary>
/// Factory for creating routing buffers.
/// </summary>
public interface IRoutingBufferFactory
{
    /// <summary>
    /// Creates a new buffer for the specified index.
    /// </summary>
    /// <typeparam name="T">Buffer element type.</typeparam>
    /// <param name="index">Zero-based lane index for the buffer.</param>
    /// <returns>A new buffer instance.</returns>
    IBuffer<T> Create<T>(int index);
}
