using MELRONIX.DataPlatforms.Abstractions;

namespace MELRONIX.DataPlatforms.Core.Pipelining;

public abstract class NodeBase
{
    protected NodeBase(string? name = null)
    {
        Name = name ?? GetType().Name;
    }

    public string Name { get; }

    public IMessageBus? Bus { get; set; }

    /// <summary>
    /// Without a Bus, Publish does nothing and the message is lost without any error.
    /// </summary>
    protected void Publish<T>(T message) => Bus?.Publish(message);
}

public class PipelineMap(string name)
{
    public string Name { get; } = name;

    public List<PipelineMap> Children { get; } = [];
}
