namespace MELRONIX.DataPlatforms.Secu4.Routing.Shared.Abstractions;

/// <summary>
/// A component that reads and writes routes; the router's base contract.
/// </summary>
public interface IRouteReadingWritingComponent
{
}
