namespace MELRONIX.DataPlatforms.Indexing.Contracts;

/// <summary>
/// Marks every indexing event.
/// </summary>
public interface IEvent
{
}
