/*
 * Decodes the parameter details section of a config file. Deserialise has the ELCB decompressor
 * inflate the section. If that fails, it records a decompression validation failure and returns
 * the section without parameters; otherwise it wraps the bytes in a new reader for LoadParameters.
 * LoadParameters checks a five-character "PaRaM" tag and schema, reads header fields that depend
 * on the schema, then reads the remote parameter list and Atlas data through one MfcClassReader.
 * It finally derives the section offset and fills the app set's comms paths from the Atlas comms
 * path map. Elapsed ticks are recorded only when decompression succeeds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Services;
using ConfigSectionHeader = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg.ConfigSectionHeader;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigParameterDetailsSectionSerialiser : IConfigParameterDetailsSectionSerialiser
{
    private const ushort ParamSchema10 = 10;

    private const ushort ParamSchema5 = 5;

    private const ushort ParamSchema6 = 6;

    private const ushort ParamSchema7 = 7;

    private const ushort ParamSchema8 = 8;

    private const string ParamSectionSchemaName = "PaRaM";

    /// <summary>
    /// When the data lab parameter section header has this version, the offset comes from that
    /// section instead of from the first parameter's table id.
    /// </summary>
    private const ushort Series500ElcbParamVersion0 = 17;

    private readonly IAtlasDataSerialiser atlasDataSerialiser;

    private readonly IElcbDecompressorService elcbDecompressorService;

    private readonly IRemoteParamSerialiser remoteParamSerialiser;

    public ConfigParameterDetailsSectionSerialiser(IElcbDecompressorService elcbDecompressorService, IRemoteParamSerialiser remoteParamSerialiser, IAtlasDataSerialiser atlasDataSerialiser)
    {
        this.elcbDecompressorService = elcbDecompressorService;
        this.remoteParamSerialiser = remoteParamSerialiser;
        this.atlasDataSerialiser = atlasDataSerialiser;
    }

    public ConfigParameterDetailsSection Deserialise(StarBinaryReader reader, MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg.ConfigSectionHeader header, ConfigDataLabParameterSection configDataLabParameterSection)
    {
        Stopwatch stopwatch = Stopwatch.StartNew();
        ConfigParameterDetailsSection section = new ConfigParameterDetailsSection();
        section.Header = header.Header;
        byte[] array = elcbDecompressorService.DecompressSection(reader);
        // A null result means decompression failed. The failure is recorded on the section instead
        // of thrown, so callers must check ValidationFailures.
        if (array == null)
        {
            section.ValidationFailures.Add(new ValidationFailure(ElcbSectionIdentiferType.ParameterDetailsSection, ValidationFailureType.Decompression, "Unable to decompress section"));
            return section;
        }
        ProcessSerialisedArchive(array, section, configDataLabParameterSection);
        section.TimeToProcessInTicks = stopwatch.ElapsedTicks;
        return section;
    }

    private void LoadParameters(StarBinaryReader reader, ConfigParameterDetailsSection section, ConfigDataLabParameterSection configDataLabParameterSection)
    {
        // The same reader is passed to both the parameter list and the Atlas data reads, so state
        // it builds while reading the list is still available when the Atlas data follows.
        MfcClassReader mfcClassReader = new MfcClassReader();
        // These defaults stay in place for schemas below 8, which carry no frequency or scaling
        // unit.
        section.MaxFrequency = 10000u;
        section.BaseScalingUnit = 1E-06;
        section.Schema = ReadParamSectionSchema(reader);
        switch (section.Schema)
        {
            case ParamSchema5:
            case ParamSchema6:
            case ParamSchema7:
            case ParamSchema8:
            case ParamSchema10:
                break;
            default:
                throw new NotSupportedException($"Handling of type {"ConfigParameterDetailsSection"} schema {section.Schema} is not supported.");
        }
        // The header fields build up with the schema and are read newest first. Schema 10 starts
        // with an EnhancedRDA byte. Schemas 8 and up then add a 32-bit max frequency and a double
        // scaling unit, and schemas 6 and up add a byte whose non-zero value sets
        // ParamsRequirePgv. For example, schema 7 reads only the Pgv byte and schema 5 reads none.
        if (section.Schema == ParamSchema10)
        {
            section.EnhancedRDA = reader.ReadByte();
        }
        if (section.Schema >= ParamSchema8)
        {
            section.MaxFrequency = reader.ReadUInt32();
            section.BaseScalingUnit = reader.ReadDouble();
        }
        if (section.Schema >= ParamSchema6)
        {
            section.ParamsRequirePgv = reader.ReadByte() > 0;
        }
        // The parameter list must be read before the Atlas data, because both come from the same
        // archive in this order.
        section.ParamList = remoteParamSerialiser.DeserialiseList(reader, mfcClassReader);
        section.AtlasData = atlasDataSerialiser.Deserialise(reader, mfcClassReader);
        AppSet appSet = section.AtlasData.AppSet;
        // Offset starts at 0. Header version 17 takes it from the data lab section, otherwise the
        // first parameter's TableId is used, and an empty list leaves it at 0.
        section.Offset = 0;
        if (configDataLabParameterSection.Header.Version == Series500ElcbParamVersion0)
        {
            section.Offset = configDataLabParameterSection.Offset;
        }
        else if (section.ParamList.Count > 0)
        {
            section.Offset = section.ParamList[0].TableId;
        }
        for (int i = 0; i < appSet.ProgVersIds.Length; i++)
        {
            ushort appId = appSet.AppIds[i];
            // Each app's comms path is looked up by its app id in the Atlas map. First throws
            // InvalidOperationException if an id has no entry.
            string value = ((section.Offset != 0) ? section.AtlasData.CommsPaths.First((SerializableKeyValuePair<ushort, string> p) => p.Key == appId).Value : section.AtlasData.CommsPaths.First((SerializableKeyValuePair<ushort, string> p) => p.Key == appId).Value);
            appSet.CommsPaths[i] = value;
        }
        section.AtlasData.AppSet = appSet;
    }

    private void ProcessSerialisedArchive(byte[] decompressedArchive, ConfigParameterDetailsSection section, ConfigDataLabParameterSection configDataLabParameterSection)
    {
        using MemoryStream memoryStream = new MemoryStream(decompressedArchive);
        using StarBinaryReader reader = new StarBinaryReader(memoryStream);
        LoadParameters(reader, section, configDataLabParameterSection);
    }

    /// <summary>
    /// Reads exactly five bytes and maps each to a char one for one, so the tag match is
    /// case-sensitive. Any other tag throws, and the 16-bit schema after the tag is returned.
    /// </summary>
    private static ushort ReadParamSectionSchema(StarBinaryReader reader)
    {
        StringBuilder stringBuilder = new StringBuilder();
        byte[] array = reader.ReadBytes("PaRaM".Length);
        foreach (byte b in array)
        {
            stringBuilder.Append((char)b);
        }
        if (stringBuilder.ToString() != "PaRaM")
        {
            throw new NotSupportedException($"Handling of ParamSection schema {stringBuilder} is not supported.");
        }
        return reader.ReadUInt16();
    }
}
