/*
 * Describes one event of an application: three event holders (W1 to W3), a description, a priority
 * and a ushort identifier. The constructor builds a string Key from the identifier and the app
 * name, and stamps a new random Guid on each instance.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class EventDescriptionInfo
{
    public readonly ushort AppId;
    public readonly ushort VersionId;
    public readonly string AppName;
    public readonly string Description;
    public readonly EventHolderInfo EventHolderInfoW1;
    public readonly EventHolderInfo EventHolderInfoW2;
    public readonly EventHolderInfo EventHolderInfoW3;
    public readonly ushort Identifier;
    public readonly string Key;
    public readonly EventPriority Priority;
    public readonly Guid Id;

    public EventDescriptionInfo(EventHolderInfo eventHolderInfoW1,
                                EventHolderInfo eventHolderInfoW2,
                                EventHolderInfo eventHolderInfoW3,
                                string description,
                                EventPriority priority,
                                ushort identifier,
                                string appName,
                                ushort appId,
                                ushort versionId)
    {
        EventHolderInfoW1 = eventHolderInfoW1;
        EventHolderInfoW2 = eventHolderInfoW2;
        EventHolderInfoW3 = eventHolderInfoW3;
        Description = description;
        Priority = priority;
        Identifier = identifier;
        AppName = appName;
        AppId = appId;
        // Key joins the ushort identifier and appName with a colon, so identifier 42 in app 'core'
        // gives '42:core', the same 'id:app' shape that ErrorDefinitionsInfo uses for its
        // Identifier. The Identifier field keeps the bare number.
        Key = $"{identifier}:{appName}";
        VersionId = versionId;
        Id = Guid.NewGuid();
    }
}
