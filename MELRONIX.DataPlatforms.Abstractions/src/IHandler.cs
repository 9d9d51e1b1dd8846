namespace MELRONIX.DataPlatforms.Abstractions;

/// <summary>
/// Contravariant, so a handler of a base type can be used where a handler of a derived type is
/// expected.
/// </summary>
public interface IHandler<in T>
{
    void Handle(T obj);
}
