/*
 * Describes a processed app in a session. It adds the app name, build id and owner id to the
 * session, app and version key that its base class builds.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public class PgvProcessedTrigger : RdaProcessingTrigger
{
    public PgvProcessedTrigger(
        string sessionKey,
        ushort appId,
        string appName,
        ushort versionId,
        ushort buildId,
        ushort ownerId)
        : base(sessionKey, appId, versionId)
    {
        this.AppName = appName;
        this.BuildId = buildId;
        this.OwnerId = ownerId;
    }

    public string AppName { get; }
    public ushort BuildId { get; }
    public ushort OwnerId { get; }
}
