/*
 * Describes one app in a registration report. It keeps the session key and the packed id, and
 * unpacks the id into an app id (low 16 bits) and a version id (high 16 bits).
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public class RegisteringAppInfo
{
    public RegisteringAppInfo(string sessionKey, uint key)
    {
        this.SessionKey = sessionKey;
        this.Key = key;
        var versionInfo = Helpers.ToVersionInfo(key);
        this.AppId = versionInfo.AppId;
        this.VersionId = versionInfo.VersionId;
    }

    public string SessionKey { get; }
    public uint Key { get; }
    public ushort AppId { get; }
    public ushort VersionId { get; }
}
