/*
 * Reads the session details section, whose body is an MFC archive of detail strings placed a fixed
 * distance after the section header. Deserialise seeks from the header's StartOffset past a
 * preamble whose size depends on the version. It copies the rest of the section into a separate
 * reader and passes that, with a new MfcClassReader, to the detail string serialiser.
 */
using System;
using System.Diagnostics;
using System.IO;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigSessionDetailsSectionSerialiser : IConfigSessionDetailsSectionSerialiser
{
    private const ushort Series500Version0 = 17;

    private const ushort Star1Version0 = 0;

    private const ushort Star2Version0 = 16;

    private readonly IDetailStringSerialiser detailStringSerialiser;

    public ConfigSessionDetailsSectionSerialiser(IDetailStringSerialiser detailStringSerialiser)
    {
        this.detailStringSerialiser = detailStringSerialiser;
    }

    public ConfigSessionDetailsSection Deserialise(StarBinaryReader reader, MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg.ConfigSectionHeader header)
    {
        Stopwatch stopwatch = Stopwatch.StartNew();
        ConfigSessionDetailsSection configSessionDetailsSection = new ConfigSessionDetailsSection
        {
            Header = header.Header
        };
        int serializedDataOffset = GetSerializedDataOffset(header.Header.Version);
        // This seek is absolute on the base stream, so afterwards the outer reader sits where this
        // read leaves it, not where it was on entry.
        reader.BaseStream.Position = header.StartOffset + serializedDataOffset;
        // The preamble is subtracted from the section length. For example, length 100 with version
        // 16 reads 74 bytes.
        using (MemoryStream input = new MemoryStream(reader.ReadBytes((int)header.Length - serializedDataOffset)))
        {
            using StarBinaryReader reader2 = new StarBinaryReader(input);
            MfcClassReader mfcClassReader = new MfcClassReader();
            configSessionDetailsSection.DetailsString = detailStringSerialiser.DeserializeAll(reader2, mfcClassReader);
        }
        configSessionDetailsSection.TimeToProcessInTicks = stopwatch.ElapsedTicks;
        return configSessionDetailsSection;
    }

    /// <summary>
    /// Every version starts at 22 bytes. Versions 16 and 17 (Star2Version0 and Series500Version0)
    /// add 4, giving 26, so version 0 stays at 22.
    /// </summary>
    private static int GetSerializedDataOffset(ushort sectionVersion)
    {
        int num = 22;
        if (sectionVersion == 16 || sectionVersion == 17)
        {
            num += 4;
        }
        return num;
    }
}
