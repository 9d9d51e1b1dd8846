namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

/// <summary>
/// Words are disposable, so whatever owns a word must dispose it.
/// </summary>
public interface IWord : IDisposable
{
}
