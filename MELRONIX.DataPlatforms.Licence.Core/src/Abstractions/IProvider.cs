namespace MELRONIX.DataPlatforms.Licence.Core.Abstractions;

/// <summary>
/// Returns an instance of T each time it is asked.
/// </summary>
public interface IProvider<out T>
{
	T Provide();
}
