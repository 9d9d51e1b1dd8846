/*
 * Converts one configuration DTO into one or more protobuf Packets, each wrapping a
 * ConfigurationPacket kept near a 7168-byte limit. The three injected factories build group,
 * parameter and event definitions. These are appended in that order to the current
 * ConfigurationPacket, and after each append the size is checked; once the packet is over the
 * limit, a fresh one with the same ConfigId becomes the target. Finally every part is numbered and
 * wrapped as an essential packet that shares the DTO's session key and message id.
 */
using System.Collections.Generic;
using Google.Protobuf;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories;

public sealed class ConfigurationDataPacketFactory
{
    private readonly IEventDefinitionsFactory eventDefinitionsFactory;
    private readonly IParameterDefinitionsFactory parameterDefinitionsFactory;
    private readonly IGroupDefinitionsFactory groupDefinitionsFactory;
    /// <summary>
    /// Compared with CalculateSize() using a strict greater-than, so a packet of exactly 7168 bytes
    /// does not start a new one.
    /// </summary>
    private const int MaxPacketSizeInBytes = 7 * 1024; // 7KB

    private readonly string typeName;

    public ConfigurationDataPacketFactory(IEventDefinitionsFactory eventDefinitionsFactory,
                                          IParameterDefinitionsFactory parameterDefinitionsFactory,
                                          IGroupDefinitionsFactory groupDefinitionsFactory)
    {
        this.eventDefinitionsFactory = eventDefinitionsFactory;
        this.parameterDefinitionsFactory = parameterDefinitionsFactory;
        this.groupDefinitionsFactory = groupDefinitionsFactory;
        // Yields "Configuration", the Packet.Type given to every part.
        this.typeName = nameof(ConfigurationPacket).Replace("Packet", "");
    }

    public IReadOnlyList<Packet> Create(ConfigurationPacketDto packet)
    {
        var configurationPackets = new List<ConfigurationPacket>();
        var exportedPackets = new List<Packet>();

        // All three factories run before packing starts, so a mapping exception, such as an
        // unmapped data type, is thrown before any packet is produced.
        var groupDefinitionsQueue = new Queue<GroupDefinition>(groupDefinitionsFactory.Create(packet));
        var parameterDefinitionsQueue = new Queue<ParameterDefinition>(parameterDefinitionsFactory.Create(packet));
        var eventDefinitionsQueue = new Queue<EventDefinition>(eventDefinitionsFactory.Create(packet));

        ConfigurationPacket configurationPacket = new ConfigurationPacket
                                                  {
                                                      ConfigId = packet.ConfigId
                                                  };

        configurationPackets.Add(configurationPacket);

        // Groups are packed first, then parameters, then events, so the packet at a boundary can
        // hold a mix of kinds.
        while (groupDefinitionsQueue.TryDequeue(out var groupDefinition))
        {
            configurationPacket.GroupDefinitions.Add(groupDefinition);
            configurationPacket = CheckSizeAndSplitIfNeeded(packet, configurationPacket, configurationPackets);
        }

        while (parameterDefinitionsQueue.TryDequeue(out var parameterDefinition))
        {
            configurationPacket.ParameterDefinitions.Add(parameterDefinition);
            configurationPacket = CheckSizeAndSplitIfNeeded(packet, configurationPacket, configurationPackets);
        }

        while (eventDefinitionsQueue.TryDequeue(out var eventDefinition))
        {
            configurationPacket.EventDefinitions.Add(eventDefinition);
            configurationPacket = CheckSizeAndSplitIfNeeded(packet, configurationPacket, configurationPackets);
        }

        var numberOfPackets = configurationPackets.Count;

        // Every part is marked PartialPacket, even when there is only one; PacketNumber is
        // 1-based, e.g. three parts get numbers 1, 2 and 3, each with TotalPacketNumber 3.
        for (var i = 0; i < configurationPackets.Count; i++)
        {
            configurationPackets[i].PartialPacket = true;
            configurationPackets[i].PacketNumber = (uint)(i + 1);
            configurationPackets[i].TotalPacketNumber = (uint)numberOfPackets;

            // All parts share Id, SessionKey and Type; only the content and PacketNumber differ
            // between them.
            exportedPackets.Add(new Packet()
                                {
                                    Content = configurationPackets[i].ToByteString(),
                                    IsEssential = true,
                                    SessionKey = packet.SessionKey,
                                    Type = typeName,
                                    Id = packet.MessageId
                                });
        }

        return exportedPackets;
    }

    /// <summary>
    /// The size check runs after the item has been added, so the item that crosses the limit stays
    /// in the packet that is now over it, and the next item goes into the new packet. If the last
    /// item crosses the limit, a packet holding only ConfigId is added and is still exported and
    /// counted.
    /// </summary>
    private static ConfigurationPacket CheckSizeAndSplitIfNeeded(ConfigurationPacketDto packet,
                                                                 ConfigurationPacket partialConfigurationPacket,
                                                                 List<ConfigurationPacket> configurationPackets)
    {
        var isCurrentConfigurationPacketExceedingMaxSizeLimit = SizeIsMax(partialConfigurationPacket);
        if (!isCurrentConfigurationPacketExceedingMaxSizeLimit)
            return partialConfigurationPacket;

        partialConfigurationPacket = new ConfigurationPacket
                                     {
                                         ConfigId = packet.ConfigId
                                     };
        configurationPackets.Add(partialConfigurationPacket);

        return partialConfigurationPacket;
    }

    private static bool SizeIsMax(ConfigurationPacket partialConfigurationPacket)
    {
        // CalculateSize recomputes the serialized size of the whole packet on every call.
        var size = partialConfigurationPacket.CalculateSize();
        return size > MaxPacketSizeInBytes;
    }
}
