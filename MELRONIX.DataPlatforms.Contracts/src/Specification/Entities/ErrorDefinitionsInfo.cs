/*
 * Describes one error definition tied to an application, including a bit position and the names of
 * the current and logged parameters it refers to. The constructor qualifies the identifier-like
 * strings with the application name and stamps a new random Guid on each instance.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class ErrorDefinitionsInfo
{
    public readonly ushort AppId;
    public readonly ushort VersionId;
    public readonly string AppName;
    public readonly byte BitPosition;
    public readonly string CurrentParameter;
    public readonly string Description;
    public readonly string GroupName;
    public readonly string Identifier;
    public readonly string LoggedParameter;
    public readonly string Name;
    public readonly Guid Id;

    public ErrorDefinitionsInfo(string appName,
                                ushort appId,
                                ushort versionId,
                                string identifier,
                                string name,
                                string currentParameter,
                                string loggedParameter,
                                string groupName,
                                string description,
                                byte bitPosition)
    {
        Name = name;
        // Identifier, CurrentParameter and LoggedParameter each get ':' plus appName appended, so
        // identifier 'E1' in app 'app' becomes 'E1:app'. Name and the other strings are stored
        // unchanged. A null appName concatenates as empty, giving 'E1:'.
        Identifier = identifier + ":" + appName;
        AppId = appId;
        VersionId = versionId;
        AppName = appName;
        GroupName = groupName;
        Description = description;
        BitPosition = bitPosition;
        CurrentParameter = currentParameter + ":" + appName;
        LoggedParameter = loggedParameter + ":" + appName;
        Id = Guid.NewGuid();
    }
}
