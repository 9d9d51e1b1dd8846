/*
 * Reads a channel configuration section from a binary reader: header words give the channel count,
 * the per-channel event count and a fixed name length, then one channel record follows for each
 * channel. Each record is decoded field by field in stream order, so the read sequence must match
 * the stored layout exactly. Once all channels are read, each channel's flag word is turned into a
 * ChannelType, and those types are combined with the names into display labels. Both arrays are
 * indexed by channel position and have MaxChannels entries, and the elapsed stopwatch ticks are
 * stored on the result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigChannelSectionSerialiser : IConfigChannelSectionSerialiser
{
    /// <summary>
    /// Bit 0 of a channel's flag word marks it as logged. Bits 2 and 3 form the telemetry field,
    /// which counts as telemetry only when it equals 0x04 exactly.
    /// </summary>
    private const ushort ChannelEnabledFlag = 0x0001;
    private const ushort ChannelFlagsTelemetryHigh = 0x04;
    private const ushort ChannelFlagsTelemetryMask = 0x0C;

    public ConfigChannelSection Deserialise(StarBinaryReader reader, ElcbSectionHeader header)
    {
        Stopwatch stopWatch = Stopwatch.StartNew();
        var result = new ConfigChannelSection()
        {
            Header = header ?? throw new ArgumentNullException(nameof(header)),
            MaxChannels = reader.ReadUInt16(),
            MaxEvents = reader.ReadUInt16()
        };

        // This length is passed to ReadStringFromArray for every channel name, so all names share
        // one fixed width.
        var maxNameLength = reader.ReadUInt16();
        _ = reader.ReadUInt16(); //unused placeholder

        // ReadChannels returns exactly MaxChannels entries, and both derived arrays below index
        // Channels by position up to that count.
        result.Channels = ReadChannels(reader, result.MaxChannels, result.MaxEvents, maxNameLength);

        // Must be after Channels loading is done with correct amount
        result.ChannelTypes = GetChannelTypes(result);
        result.ChannelNameWithType = GetChannelNamesAndTypes(result, result.ChannelTypes!);

        result.TimeToProcessInTicks = stopWatch.ElapsedTicks;

        return result;
    }

    /// <summary>
    /// Builds one label per channel from its name, or from "Ch. " plus the index when the name is
    /// null or empty, followed by the type in parentheses. For example, an unnamed channel 3 of
    /// type Logged becomes "Ch. 3 (Logged)".
    /// </summary>
    private static string[] GetChannelNamesAndTypes(ConfigChannelSection channelSection, ChannelType[] channelTypes)
    {
        var maxChannels = channelSection.MaxChannels;

        var names = new string[maxChannels];

        for (var index = 0; index < maxChannels; ++index)
        {
            var name = channelSection.Channels[index].Name;

            if (string.IsNullOrEmpty(name))
            {
                names[index] = "Ch. " + index;
            }
            else
            {
                names[index] = name;
            }

            names[index] = names[index] + " (" + channelTypes[index] + ")";
        }

        return names;
    }

    /// <summary>
    /// Enabled alone gives Logged, enabled with telemetry gives TelemetryAndLogged, telemetry alone
    /// gives Telemetry, and neither gives Disabled. For example, flags 0x0005 give
    /// TelemetryAndLogged, while 0x000D is only Logged because its masked telemetry bits are 0x0C
    /// rather than 0x04.
    /// </summary>
    private static ChannelType[] GetChannelTypes(ConfigChannelSection channelSection)
    {
        var maxChannels = channelSection.MaxChannels;

        var types = new ChannelType[maxChannels];

        for (var channelIndex = 0; channelIndex < maxChannels; ++channelIndex)
        {
            var channelFlags = channelSection.Channels[channelIndex].ChannelFlags;

            var isEnabled = (channelFlags & ChannelEnabledFlag) == ChannelEnabledFlag;
            var isTelemetry = (channelFlags & ChannelFlagsTelemetryMask) == ChannelFlagsTelemetryHigh;


            if (isEnabled && !isTelemetry)
            {
                types[channelIndex] = ChannelType.Logged;
            }
            else if (isEnabled && isTelemetry)
            {
                types[channelIndex] = ChannelType.TelemetryAndLogged;
            }
            else if (isTelemetry)
            {
                types[channelIndex] = ChannelType.Telemetry;
            }
            else
            {
                types[channelIndex] = ChannelType.Disabled;
            }
        }

        return types;
    }

    /// <summary>
    /// Each record is read in this order: four delay words, then each per-event array as a whole
    /// block (start constants, stop constants, start masks, stop masks), the flag word, then the
    /// count, trigger and op blocks, and the name last. Every event array is allocated with
    /// maxEvents entries before its loop fills it.
    /// </summary>
    private static List<Channel> ReadChannels(StarBinaryReader reader, int maxChannels, int maxEvents,
        int maxNameLength)
    {
        var channels = new List<Channel>();

        for (var channelIndex = 0; channelIndex < maxChannels; ++channelIndex)
        {
            Channel channel = new()
            {
                StartDelayHigh = reader.ReadUInt16(),
                StartDelayLow = reader.ReadUInt16(),
                StopDelayHigh = reader.ReadUInt16(),
                StopDelayLow = reader.ReadUInt16(),
                StartEventConst = new int[maxEvents],
                StopEventConst = new int[maxEvents],
                StartEventMask = new int[maxEvents],
                StopEventMask = new int[maxEvents],
                StartEventCount = new int[maxEvents],
                StopEventCount = new int[maxEvents],
                StartEventTrig = new int[maxEvents],
                StopEventTrig = new int[maxEvents],
                StartEventOp = new int[maxEvents],
                StopEventOp = new int[maxEvents],
            };

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                var high = reader.ReadUInt16();
                var low = reader.ReadUInt16();

                // Each constant is two words, high first, joined into an int. A high word of
                // 0x8000 or more gives a negative value; for example, 0x8000 and 0x0001 give
                // -2147483647.
                channel.StartEventConst[eventIndex] = (high << 16) + low;
            }

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                var high = reader.ReadUInt16();
                var low = reader.ReadUInt16();

                channel.StopEventConst[eventIndex] = (high << 16) + low;
            }

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                var high = reader.ReadUInt16();
                var low = reader.ReadUInt16();

                // A mask pair of 0xFFFF and 0xFFFF is stored as -1. For any other pair only the
                // low word is kept and the high word is discarded.
                if (high == low && high == 0xFFFF)
                {
                    channel.StartEventMask[eventIndex] = -1;
                }
                else
                {
                    channel.StartEventMask[eventIndex] = low;
                }
            }

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                var high = reader.ReadUInt16();
                var low = reader.ReadUInt16();

                // Uses the same rule as the start masks: both words 0xFFFF give -1, otherwise the
                // low word alone is kept.
                if (high == low && low == 0xFFFF)
                {
                    channel.StopEventMask[eventIndex] = -1;
                }
                else
                {
                    channel.StopEventMask[eventIndex] = low;
                }
            }

            // The flag word sits between the mask blocks and the count blocks, and GetChannelTypes
            // decodes it later.
            channel.ChannelFlags = reader.ReadUInt16();

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                channel.StartEventCount[eventIndex] = reader.ReadUInt16();
            }

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                channel.StopEventCount[eventIndex] = reader.ReadUInt16();
            }

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                channel.StartEventTrig[eventIndex] = reader.ReadUInt16();
            }

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                channel.StopEventTrig[eventIndex] = reader.ReadUInt16();
            }

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                channel.StartEventOp[eventIndex] = reader.ReadUInt16();
            }

            for (var eventIndex = 0; eventIndex < maxEvents; eventIndex++)
            {
                channel.StopEventOp[eventIndex] = reader.ReadUInt16();
            }

            var chName = reader.ReadStringFromArray(maxNameLength);

            channel.Name = chName;

            channels.Add(channel);
        }

        return channels;
    }
}
