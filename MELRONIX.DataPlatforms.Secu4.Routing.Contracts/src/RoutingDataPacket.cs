namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// A packet handed to the router and the broker publishers; no code reads its contents yet.
/// </summary>
public class RoutingDataPacket
{
}
