/*
 * Holds a configuration identified by ConfigId, made of parameter, event and group definitions,
 * with routing fields and fields marking a partial packet and its number out of a total. It is a
 * MessagePack object with keys 0 to 12, read through the overload marked as serialization
 * constructor, which forwards to the primary constructor. Disposing the packet disposes every
 * definition in its three arrays.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
[ExcludeFromCodeCoverage]
public class ConfigurationPacketDto(
    string configId,
    ParameterDefinitionDto[] parameterDefinitions,
    EventDefinitionDto[] eventDefinitions,
    GroupDefinitionDto[] groupDefinitions,
    string sessionKey,
    string dataSource,
    ulong messageId,
    string appName,
    ulong dataBufferId,
    bool partialPacket, 
    uint packetNumber, 
    uint totalPacketNumber, 
    bool offloadData) : IPacketDto
{
    private bool disposed;

    /// <summary>
    /// MessagePack calls this overload when reading; its parameters run in key order (dataSource,
    /// sessionKey, appName, messageId, dataBufferId as keys 4 to 8), while the primary constructor
    /// takes sessionKey before dataSource and messageId before appName, so the arguments are passed
    /// on reordered. Changing a key or either parameter list means keeping both in step.
    /// </summary>
    [SerializationConstructor]
    public ConfigurationPacketDto(
        string configId,
        ParameterDefinitionDto[] parameterDefinitions,
        EventDefinitionDto[] eventDefinitions,
        GroupDefinitionDto[] groupDefinitions,
        string dataSource,
        string sessionKey,
        string appName,
        ulong messageId,
        ulong dataBufferId,
        bool partialPacket,
        uint packetNumber,
        uint totalPacketNumber,
        bool offloadData)
        : this(
            configId,
            parameterDefinitions,
            eventDefinitions,
            groupDefinitions,
            sessionKey,
            dataSource,
            messageId,
            appName,
            dataBufferId,
            partialPacket,
            packetNumber,
            totalPacketNumber,
            offloadData)
    {
    }

    [Key(0)]
    public readonly string ConfigId = configId;

    [Key(1)]
    public readonly ParameterDefinitionDto[] ParameterDefinitions = parameterDefinitions;

    [Key(2)]
    public readonly EventDefinitionDto[] EventDefinitions = eventDefinitions;

    [Key(3)]
    public readonly GroupDefinitionDto[] GroupDefinitions = groupDefinitions;

    [Key(4)] 
    public string DataSource { get; } = dataSource;

    [Key(5)]
    public string SessionKey { get; } = sessionKey;

    [Key(6)] 
    public string AppName { get; } = appName;

    [Key(7)]
    public ulong MessageId { get; } = messageId;

    [Key(8)]
    public ulong DataBufferId { get; } = dataBufferId;

    [Key(9)] 
    public bool PartialPacket { get; } = partialPacket;

    [Key(10)] 
    public uint PacketNumber { get; } = packetNumber;

    [Key(11)] 
    public uint TotalPacketNumber { get; } = totalPacketNumber;

    [Key(12)] 
    public bool OffloadData { get; } = offloadData;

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

        // Each array must be non-null; an empty one just skips its loop, and all child definitions
        // are disposed before the flag is set.
        foreach (var parameterDefinition in ParameterDefinitions) parameterDefinition.Dispose();

        foreach (var eventDefinition in EventDefinitions) eventDefinition.Dispose();

        foreach (var groupDefinition in GroupDefinitions) groupDefinition.Dispose();

        disposed = true;
    }
}
