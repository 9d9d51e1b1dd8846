/*
 * Heads a PGV with application, version, build and owner ids, an app name, a code-id flag, a
 * string-keyed map of ControllerCodeIdInfo and a comms path. It stamps a new random Guid, which
 * PgvResultInfo reuses as its own Id.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class PgvHeaderInfo
{
    public readonly ushort AppId;
    public readonly ushort BuildId;
    public readonly bool HasCodeIds;
    public readonly IDictionary<string, ControllerCodeIdInfo> CodeIdMaps;
    public readonly string CommsPath;
    public readonly ushort OwnerId;
    public readonly ushort VersionId;
    public readonly string AppName;
    public readonly Guid Id;

    public PgvHeaderInfo(ushort appId,
                         string appName,
                         ushort versionId,
                         ushort buildId,
                         bool hasCodeIds,
                         IDictionary<string, ControllerCodeIdInfo> codeIdMaps,
                         string commsPath,
                         ushort ownerId)
    {
        AppId = appId;
        AppName = appName;
        VersionId = versionId;
        BuildId = buildId;
        HasCodeIds = hasCodeIds;
        CodeIdMaps = codeIdMaps;
        // A null commsPath becomes empty, so CommsPath is never null; codeIdMaps is kept by
        // reference.
        CommsPath = commsPath ?? string.Empty;
        OwnerId = ownerId;
        Id = Guid.NewGuid();
    }
}
