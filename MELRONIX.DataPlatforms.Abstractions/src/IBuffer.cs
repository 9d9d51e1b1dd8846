namespace MELRONIX.DataPlatforms.Abstractions;

public interface IBuffer<T>
{
    event EventHandler<T>? ItemReady;

    long Count { get; }

    bool IsEmpty { get; }

    void Write(T item);

    /// <summary>
    /// The consumer's Consume returns a Task, so consuming an item may be asynchronous.
    /// </summary>
    void SetConsumer(IBufferConsumer<T> consumer);

    void Stop();
}

public interface IBufferConsumer<in T>
{
    Task Consume(T item);
}

/// <summary>
/// Adds an explicit Run call on top of the plain buffer.
/// </summary>
public interface IRunnableBuffer<T> : IBuffer<T>
{
    void Run();
}

public interface IBufferFactory
{
    IBuffer<TItem> Create<TItem>(string name, IBufferMetricUpdater? metricUpdater = null);
}

public interface IBufferMetricUpdater
{
    void IncInput(double value = 1);

    void IncOutput(double value = 1);
}
