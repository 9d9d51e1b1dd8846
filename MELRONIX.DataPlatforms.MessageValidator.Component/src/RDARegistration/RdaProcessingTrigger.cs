/*
 * Base class for the triggers. It stores the session, app and version ids, and computes the
 * (session key, packed id) Key once at construction; the task group uses that Key to route each
 * trigger to its action.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public abstract class RdaProcessingTrigger : IRdaProcessingTrigger
{
    protected RdaProcessingTrigger(string sessionKey, ushort appId, ushort versionId)
    {
        this.SessionKey = sessionKey;
        this.AppId = appId;
        this.VersionId = versionId;
        this.Key = Helpers.CreateSessionBasedUniqueId(sessionKey, appId, versionId);
    }

    public string SessionKey { get; }
    public ushort AppId { get; }
    public ushort VersionId { get; }

    public (string sessionKey, uint id) Key { get; }
}
