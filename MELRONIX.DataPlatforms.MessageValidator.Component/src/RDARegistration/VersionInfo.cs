/*
 * Immutable pair of 16-bit app id and version id, set only through the constructor.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration
{
    public class VersionInfo
    {
        public VersionInfo(ushort appId, ushort versionId)
        {
            this.AppId = appId;
            this.VersionId = versionId;
        }
        public ushort AppId { get; }

        public ushort VersionId { get; }
    }
}
