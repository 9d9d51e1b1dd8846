/*
 * Turns a compressed CAN parameter section into parameter descriptions: the section bytes are
 * decompressed, then parsed from memory. The parse uses its own StarBinaryReader and
 * MfcClassReader, not shared with any other section. If decompression fails, this is recorded as a
 * validation failure and the section is returned with no descriptions and no timing.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Services;
using System.Diagnostics;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigCanParametersSectionSerialiser : IConfigCanParametersSectionSerialiser
{
    private readonly IElcbDecompressorService elcbDecompressorService;
    private readonly IParameterDescriptionsSerialiser parameterDescriptionsSerialiser;

    public ConfigCanParametersSectionSerialiser(
        IElcbDecompressorService elcbDecompressorService,
        IParameterDescriptionsSerialiser parameterDescriptionsSerialiser)
    {
        this.elcbDecompressorService = elcbDecompressorService;
        this.parameterDescriptionsSerialiser = parameterDescriptionsSerialiser;
    }

    public ConfigCanParameterSection Deserialise(StarBinaryReader reader, ConfigSectionHeader header)
    {
        // Started first so that TimeToProcessInTicks covers both decompression and parsing. The
        // value is in Stopwatch ticks, whose length depends on Stopwatch.Frequency.
        var stopwatch = Stopwatch.StartNew();
        var section = new ConfigCanParameterSection
        {
            Header = header.Header,
        };

        var decompressedArchive = elcbDecompressorService.DecompressSection(reader);
        if (decompressedArchive == null)
        {
            section.ValidationFailures.Add(new ValidationFailure(
                ElcbSectionIdentiferType.CanParametersSection,
                ValidationFailureType.Decompression,
                "Unable to decompress section"));
            return section;
        }

        section.ParameterDescriptions = ProcessSerialisedArchive(decompressedArchive);
        section.Header = header.Header;
        section.TimeToProcessInTicks = stopwatch.ElapsedTicks;
        return section;
    }

    private Models.Common.ParameterDescriptions ProcessSerialisedArchive(byte[] decompressedArchive)
    {
        // The stream and the reader are both disposed when this method returns, so the
        // descriptions must be fully read before then.
        using var stream = new System.IO.MemoryStream(decompressedArchive);
        using var archiveReader = new StarBinaryReader(stream);
        var mfcClassReader = new MfcClassReader();
        return parameterDescriptionsSerialiser.Deserialise(archiveReader, mfcClassReader);
    }
}
