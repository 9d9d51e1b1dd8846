/*
 * Payload of the session state events: a session key and a data source that may be null.
 */
namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

public class SessionStateChangeInfo(string? dataSource, string sessionKey)
{
    public readonly string? DataSource = dataSource;
    public readonly string SessionKey = sessionKey;
}
