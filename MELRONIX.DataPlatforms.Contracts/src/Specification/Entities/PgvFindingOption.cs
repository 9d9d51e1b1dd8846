/*
 * Holds an application id, name, version id and build id, a code-id flag, a string-keyed map of
 * ControllerCodeIdInfo and a comms path. The constructor stores everything as given, except
 * CommsPath, where null is replaced by an empty string, so readers need not check CommsPath for
 * null. The map is kept by reference.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities
{
    [ExcludeFromCodeCoverage]
    public class PgvFindingOption
    {
        public readonly ushort AppId;
        public readonly string AppName;
        public readonly ushort VersionId;
        public readonly ushort BuildId;
        public readonly bool HasCodeIds;
        public readonly Dictionary<string, ControllerCodeIdInfo> ControllerCodeIdMap;
        public readonly string CommsPath;

        public PgvFindingOption(ushort appId,
                                string appName,
                                ushort versionId,
                                ushort buildId,
                                bool hasCodeIds,
                                Dictionary<string, ControllerCodeIdInfo> controllerCodeIdMap,
                                string commsPath)
        {
            AppId = appId;
            AppName = appName;
            VersionId = versionId;
            BuildId = buildId;
            HasCodeIds = hasCodeIds;
            ControllerCodeIdMap = controllerCodeIdMap;
            CommsPath = commsPath ?? string.Empty;
        }
    }
}
