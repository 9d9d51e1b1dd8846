/*
 * Describes a group by identifier, name, application and description, and nests child groups of
 * the same type, forming a tree that MessagePack serializes under keys 0 to 4.
 */
using System;

using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
public class GroupDefinitionDto(
    string identifier,
    string name,
    string applicationName,
    string description,
    GroupDefinitionDto[] groups)
{
    private bool disposed;

    [Key(0)]
    public readonly string Identifier = identifier;

    [Key(1)]
    public readonly string Name = name;

    [Key(2)]
    public readonly string ApplicationName = applicationName;

    [Key(3)]
    public readonly string Description = description;

    [Key(4)]
    public readonly GroupDefinitionDto[] Groups = groups;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        // Disposal recurses down the tree, so a group with two children that each have one child
        // disposes five nodes in all; Groups must be non-null at every level, with leaves holding
        // an empty array.
        foreach (var groupDefinition in Groups) groupDefinition.Dispose();


        disposed = true;
    }
}
