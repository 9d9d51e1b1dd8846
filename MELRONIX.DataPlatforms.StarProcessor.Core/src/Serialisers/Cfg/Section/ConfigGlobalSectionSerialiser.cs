/*
 * Reads the global configuration section and records problems in ValidationFailures instead of
 * rejecting the section, so the section is still returned. Five checks run: a checksum over the
 * section words, a fixed program-status value, the declared total size against the reader length,
 * a checksum over the rest of the stream, and the two-word date-time against the id taken from the
 * file name. The stream checksum reads ahead and then restores the position, so the reader ends
 * just after the nine section words.
 */
using System;
using System.Diagnostics;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigGlobalSectionSerialiser : IConfigGlobalSectionSerialiser
{
    /// <summary>
    /// This is the only ProgStatus value accepted; any other value adds an Other failure.
    /// </summary>
    private const ushort ValidProgStatus = 0x4757;

    public ConfigGlobalSection Deserialise(StarBinaryReader reader, ConfigSectionHeader header, ulong idFromFileName)
    {
        if (header == null)
        {
            throw new ArgumentNullException(nameof(header));
        }

        Stopwatch stopWatch = Stopwatch.StartNew();
        var retVal = new ConfigGlobalSection()
        {
            Header = header.Header,
            SectionChecksum = reader.ReadUInt16(),
            ProgStatus = reader.ReadUInt16(),
            ConfigSizeHigh = reader.ReadUInt16(), ConfigSizeLow = reader.ReadUInt16(),
            ConfigBlockId = reader.ReadUInt16(),
            ConfigChecksum = reader.ReadUInt16(),
            DateTimeHigh = reader.ReadUInt16(), DateTimeLow = reader.ReadUInt16(),
            UniqueId = reader.ReadUInt16()
        };

        ushort startSectionChecksum = retVal.SectionChecksum;

        retVal.SectionChecksum = 0; //Must set to zero before calculating

        // The sum starts from the header's own checksum, adds the eight words after
        // SectionChecksum with ushort wrap-around, and is then negated, so the stored value plus
        // that sum is 0 modulo 65536. For example, a sum of 0x0010 expects 0xFFF0.
        ushort checkSum = header.Checksum;
        checkSum += retVal.ProgStatus;
        checkSum += retVal.ConfigSizeHigh;
        checkSum += retVal.ConfigSizeLow;
        checkSum += retVal.ConfigBlockId;
        checkSum += retVal.ConfigChecksum;
        checkSum += retVal.DateTimeHigh;
        checkSum += retVal.DateTimeLow;
        checkSum += retVal.UniqueId;
        checkSum = (ushort)-checkSum;
        
        retVal.SectionChecksum = startSectionChecksum;

        if (startSectionChecksum != checkSum)
        {
            retVal.ValidationFailures.Add(new ValidationFailure(ElcbSectionIdentiferType.GlobalSection,
                ValidationFailureType.Checksum, "Expected header checksum does not match with computed"));
        }

        if (retVal.ProgStatus != ValidProgStatus)
        {
            retVal.ValidationFailures.Add(new ValidationFailure(ElcbSectionIdentiferType.GlobalSection,
                ValidationFailureType.Other, "Program status invalid"));
        }

        // The size is two words, high first: 0x0001 and 0x0200 give 66048, which is compared with
        // the whole reader length.
        long globalConfigSize = (retVal.ConfigSizeHigh << 16) + retVal.ConfigSizeLow;
        if (globalConfigSize != reader.Length)
        {
            retVal.ValidationFailures.Add(new ValidationFailure(ElcbSectionIdentiferType.GlobalSection,
                ValidationFailureType.Length,
                "Expected length does not match with actual section length"));
        }

        // This checksum covers the words after UniqueId up to the declared size, but it uses the
        // smaller of the declared size and the stream length, so a stream shorter than declared is
        // still summed.
        if (CalculateGlobalChecksum(reader, globalConfigSize) != retVal.ConfigChecksum)
        {
            retVal.ValidationFailures.Add(new ValidationFailure(ElcbSectionIdentiferType.GlobalSection,
                ValidationFailureType.Checksum, "Expected section checksum does not match with computed"));
        }

        // The date-time words form a 32-bit value, so an idFromFileName above uint.MaxValue never
        // matches.
        var fileOrLogContentTimeStamps = (uint)((retVal.DateTimeHigh << 16) + retVal.DateTimeLow);
        if (fileOrLogContentTimeStamps != idFromFileName)
        {
            retVal.ValidationFailures.Add(new ValidationFailure(ElcbSectionIdentiferType.GlobalSection,
                ValidationFailureType.ConfigId, "Expected section checksum does not match with computed"));   
        }

        retVal.TimeToProcessInTicks = stopWatch.ElapsedTicks;
        return retVal;
    }

    /// <summary>
    /// Sums the remaining words from the current position up to configSize or the end of the stream, then restores the
    /// position so later sections can still be read; an odd trailing byte is left out.
    /// </summary>
    private static ushort CalculateGlobalChecksum(StarBinaryReader reader, long configSize)
    {
        var systemIdOffset = reader.BaseStream.Position;
        // For example, position 40, configSize 1000 and stream length 800 give 760 bytes, so 380
        // words are summed. A position past the limit gives a negative count, no reads and a
        // result of 0.
        var globalConfigSizeMinusSystemId = Math.Min(configSize, reader.BaseStream.Length) - systemIdOffset;

        ushort checkSum = 0;

        for (var index = 0; index < globalConfigSizeMinusSystemId / 2; index++)
        {
            checkSum += reader.ReadUInt16();
        }

        reader.BaseStream.Position = systemIdOffset;
        return (ushort)-checkSum;
    }
}
