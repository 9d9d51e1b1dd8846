/*
 * Holds a session's app id and version. The constructor derives the (session key, packed id) tuple
 * that the task group uses as its dictionary key.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public class ProcessInfo
{
    public ProcessInfo(string sessionKey, ushort appId, ushort version)
    {
        this.SessionKey = sessionKey;
        this.AppId = appId;
        this.Version = version;
        this.Key = Helpers.CreateSessionBasedUniqueId(sessionKey, appId, version);
    }

    public (string, uint) Key { get; }
    public string SessionKey { get; }
    public ushort AppId { get; }
    public ushort Version { get; }
}
