/*
 * Defines an event by identity, owning application, description, priority and group names, with
 * arrays of data types, format strings, text conversions and units, all serialized by MessagePack
 * under keys 0 to 10. ConfigurationPacketDto calls its Dispose, which passes disposal on to each
 * text conversion.
 */
using System;

using MessagePack;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
public class EventDefinitionDto(string identifier,
    string name,
    uint definitionId,
    string applicationName,
    string description,
    EventPriority priority,
    string[] groups,
    DataType[] dataTypes,
    string[] formatStrings,
    TextConversionDefinitionDto[] conversions,
    string[] units)
{
    private bool disposed;

    [Key(0)] 
    public readonly string Identifier = identifier;

    [Key(1)]
    public readonly string Name = name;

    [Key(2)]
    public readonly uint DefinitionId = definitionId;

    [Key(3)]
    public readonly string ApplicationName = applicationName;

    [Key(4)]
    public readonly string Description = description;

    [Key(5)]
    public readonly EventPriority Priority = priority;

    [Key(6)]
    public readonly string[] Groups = groups;

    [Key(7)]
    public readonly DataType[] DataTypes = dataTypes;

    [Key(8)]
    public readonly string[] FormatStrings = formatStrings;

    [Key(9)]
    public readonly TextConversionDefinitionDto[] Conversions = conversions;

    [Key(10)]
    public readonly string[] Units = units;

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

        // Only Conversions holds members to dispose; the array must be non-null, and an empty
        // array disposes nothing before the flag is set.
        foreach (var conversion in Conversions) conversion.Dispose();

        disposed = true;
    }
}
