/*
 * Describes a captured checksum string for one session, app and version key.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration;

public class RdaCheckSumCapturedTrigger : RdaProcessingTrigger
{
    public RdaCheckSumCapturedTrigger(string sessionKey, ushort appId, ushort versionId, string checksum)
        : base(sessionKey, appId, versionId)
    {
        this.Checksum = checksum;
    }

    public string Checksum { get; }
}
