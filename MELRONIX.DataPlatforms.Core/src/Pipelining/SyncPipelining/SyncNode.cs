namespace MELRONIX.DataPlatforms.Core.Pipelining.SyncPipelining;

public abstract class SyncNode<TIn, TOut>(string? name = null) : NodeBase(name)
{
    public Action<TOut>? Next { get; set; }

    public abstract void Process(TIn input);

    /// <summary>
    /// If Next is unset, Send drops the output without any error.
    /// </summary>
    protected void Send(TOut output) => Next?.Invoke(output);
}

public abstract class SyncLeafNode<TIn>(string? name = null) : NodeBase(name)
{
    public abstract void Process(TIn input);
}
