/*
 * Reads the eight-byte ELCB section header at the reader's current position. Four 16-bit words
 * give the section length (high word shifted left 16 plus low word), the section type id and the
 * version. Their plain sum is kept as a checksum. StartOffset records where the header began so
 * that section readers can seek relative to it.
 */
using System;
using System.Diagnostics;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigSectionHeaderSerialiser : IConfigSectionHeaderSerialiser
{
    public ConfigSectionHeader Deserialise(StarBinaryReader reader)
    {
        Stopwatch stopwatch = Stopwatch.StartNew();
        ConfigSectionHeader configSectionHeader = new ConfigSectionHeader();
        configSectionHeader.StartOffset = reader.Position;
        int headerSize = 8;
        // Throws before reading anything when the stream is too short for the header.
        if (reader.Position + headerSize >= reader.Length)
        {
            throw new Exception("Error reading header, not enough data available!");
        }
        ElcbSectionHeader elcbSectionHeader = new ElcbSectionHeader
        {
            OffsetHigh = reader.ReadUInt16(),
            OffsetLow = reader.ReadUInt16(),
            Id = reader.ReadUInt16(),
            Version = reader.ReadUInt16()
        };
        configSectionHeader.Header = elcbSectionHeader;
        // The checksum is the sum of the four words. For example, words 1, 0x10, 2 and 0x11 give
        // 0x24.
        configSectionHeader.Checksum = elcbSectionHeader.OffsetHigh;
        configSectionHeader.Checksum += elcbSectionHeader.OffsetLow;
        configSectionHeader.Checksum += elcbSectionHeader.Id;
        configSectionHeader.Checksum += elcbSectionHeader.Version;
        // For example, OffsetHigh 1 and OffsetLow 0x0200 give a length of 0x10200, which is 66048.
        configSectionHeader.Length = (elcbSectionHeader.OffsetHigh << 16) + elcbSectionHeader.OffsetLow;
        configSectionHeader.Type = (ElcbSectionIdentiferType)elcbSectionHeader.Id;
        // A section with the FFC_NOTINUSE id is reported as FFC, so callers only have to handle
        // the one type.
        if (configSectionHeader.Type == ElcbSectionIdentiferType.FFC_NOTINUSE)
        {
            configSectionHeader.Type = ElcbSectionIdentiferType.FFC;
        }
        configSectionHeader.TimeToProcessInTicks = stopwatch.ElapsedTicks;
        return configSectionHeader;
    }
}
