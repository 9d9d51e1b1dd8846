/*
 * Holds a settable key and value; the private parameterless constructor sets both to their type
 * defaults.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models;

public class SerializableKeyValuePair<T1, T2>(T1 key, T2 value)
{
    private SerializableKeyValuePair() : this(default!, default!)
    {
    }

    public T1 Key { get; set; } = key;

    public T2 Value { get; set; } = value;
}
