namespace MELRONIX.DataPlatforms.Contracts.MessageValidator;

/// <summary>
/// Marks the context a validated block carries to its conversion.
/// </summary>
public interface IProcessingContext : IDisposable
{
}
