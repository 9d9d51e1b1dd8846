/*
 * Packs an app id and a version id into one 32-bit id, unpacks it again, and pairs it with a
 * session key to key per-session state.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public static class Helpers
{
    public static uint ToUniqueId(ushort appId, ushort versionId)
    {
        // The version goes in the high 16 bits and the app in the low 16 bits. For example,
        // version 2 and app 5 give (2 << 16) + 5 = 131077.
        var right = (int)versionId << 16;
        uint left = appId;
        return (uint)right + left;
    }

    public static VersionInfo ToVersionInfo(uint value)
    {
        var versionId = (ushort)(value >> 16);
        return new VersionInfo((ushort)(value & ushort.MaxValue), versionId);
    }

    public static (string sessionKey, uint id) CreateSessionBasedUniqueId(string sessionKey, ushort appId, ushort versionId)
    {
        return (sessionKey, ToUniqueId(appId, versionId));
    }
}
