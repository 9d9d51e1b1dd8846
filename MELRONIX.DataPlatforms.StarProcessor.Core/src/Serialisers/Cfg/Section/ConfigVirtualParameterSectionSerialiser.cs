/*
 * Decodes the virtual parameter section of a config file. Deserialise decompresses the section. A
 * null result records a decompression validation failure, an empty array gives a section with no
 * archive, and anything else goes to ProcessSerialisedArchive. The archive starts with a presence
 * byte. When that byte is non-zero, three collections follow in a fixed order, read through one
 * MfcClassReader: virtual measured parameters, then conversions, then named parameter groups. Each
 * element starts with an MFC object header whose class name picks the serialiser, and an unknown
 * class name throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Services;
using ConfigSectionHeader = MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg.ConfigSectionHeader;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg.Section;

internal class ConfigVirtualParameterSectionSerialiser : IConfigVirtualParameterSectionSerialiser
{
    /// <summary>
    /// These class names are matched exactly against MFC object headers to choose which serialiser
    /// reads the element that follows.
    /// </summary>
    private const string ClassNameParamGroup = "CTParamGroup";

    private const string ClassNameRationalConversion = "CTRationalConv";

    private const string ClassNameTableConversion = "CTTableConv";

    private const string ClassNameTextConversion = "CTTextConv";

    private const string ClassNameVirtualParam = "CTVirtualParam";

    private readonly IConvSerialiser convSerialiser;

    private readonly IElcbDecompressorService elcbDecompressorService;

    private readonly IParamGroupSerialiser paramGroupSerialiser;

    private readonly IVirtualParamSerialiser virtualParamSerialiser;

    public ConfigVirtualParameterSectionSerialiser(IElcbDecompressorService elcbDecompressorService, IConvSerialiser convSerialiser, IVirtualParamSerialiser virtualParamSerialiser, IParamGroupSerialiser paramGroupSerialiser)
    {
        this.elcbDecompressorService = elcbDecompressorService;
        this.convSerialiser = convSerialiser;
        this.virtualParamSerialiser = virtualParamSerialiser;
        this.paramGroupSerialiser = paramGroupSerialiser;
    }

    public ConfigVirtualParameterSection Deserialise(StarBinaryReader reader, MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg.ConfigSectionHeader header)
    {
        Stopwatch stopwatch = Stopwatch.StartNew();
        ConfigVirtualParameterSection configVirtualParameterSection = new ConfigVirtualParameterSection
        {
            Header = header.Header
        };
        byte[] array = elcbDecompressorService.DecompressSection(reader);
        if (array == null)
        {
            configVirtualParameterSection.ValidationFailures.Add(new ValidationFailure(ElcbSectionIdentiferType.VirtualParametersSection, ValidationFailureType.Decompression, "Unable to decompress section"));
            return configVirtualParameterSection;
        }
        // An empty decompressed array leaves CArchive unset and skips parsing.
        if (array.Length != 0)
        {
            configVirtualParameterSection.CArchive = ProcessSerialisedArchive(array);
        }
        configVirtualParameterSection.TimeToProcessInTicks = stopwatch.ElapsedTicks;
        return configVirtualParameterSection;
    }

    /// <summary>
    /// Reads a count, then that many objects. A null object header is skipped but still uses up one
    /// of the count, so the list can be shorter than the count. Each known kind sets one Is flag
    /// and its matching property on a new Conversion.
    /// </summary>
    private List<Conversion> DeserialiseConversions(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        List<Conversion> list = new List<Conversion>();
        uint num = reader.ReadCount();
        for (int i = 0; i < num; i++)
        {
            MfcClass mfcClass = mfcClassReader.ReadObject(reader);
            if (mfcClass == null)
            {
                continue;
            }
            switch (mfcClass.ClassName)
            {
                case "CTRationalConv":
                    {
                        RationalConv rationalConv2 = convSerialiser.DeserialiseRationalConv(reader, mfcClassReader);
                        Conversion item2 = new Conversion
                        {
                            IsRational = true,
                            RationalConv = rationalConv2
                        };
                        list.Add(item2);
                        break;
                    }
                case "CTTextConv":
                    {
                        Conv @object = convSerialiser.DeserialiseTextConv(reader, mfcClassReader);
                        Conversion item3 = new Conversion
                        {
                            IsText = true,
                            TextConversion = @object
                        };
                        list.Add(item3);
                        break;
                    }
                case "CTTableConv":
                    {
                        TableConv tableConv = convSerialiser.DeserialiseTableConv(reader, mfcClassReader);
                        Conversion item = new Conversion
                        {
                            IsTable = true,
                            TableConv = tableConv
                        };
                        list.Add(item);
                        break;
                    }
                default:
                    throw new NotImplementedException("Deserialisation for " + mfcClass.ClassName + " not implemented");
            }
        }
        return list;
    }

    /// <summary>
    /// The group map is read only if bytes remain. A reader already at the end gives an empty list,
    /// with no count read.
    /// </summary>
    private List<SerializableKeyValuePair<string, ParamGroup>> DeserialiseParamGroups(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        List<SerializableKeyValuePair<string, ParamGroup>> list = new List<SerializableKeyValuePair<string, ParamGroup>>();
        if (reader.Position == reader.Length)
        {
            return list;
        }
        uint num = reader.ReadCount();
        for (int i = 0; i < num; i++)
        {
            // Each entry is a C string key followed by an object. Entries keep archive order, and
            // duplicate keys are all kept because the result is a list.
            string key = reader.ReadCString();
            MfcClass mfcClass = mfcClassReader.ReadObject(reader);
            if (mfcClass.ClassName == "CTParamGroup")
            {
                ParamGroup item = paramGroupSerialiser.Deserialize(reader, mfcClassReader);
                list.Add(new SerializableKeyValuePair<string, ParamGroup>(key, item));
                continue;
            }
            throw new NotImplementedException("Deserialisation for " + mfcClass.ClassName + " not implemented");
        }
        return list;
    }

    /// <summary>
    /// Reads a count, then that many objects, each of which must be a CTVirtualParam. The first
    /// other class name throws, and the entries read before it are lost.
    /// </summary>
    private List<MeasParam> DeserialiseParams(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        List<MeasParam> list = new List<MeasParam>();
        uint num = reader.ReadCount();
        for (int i = 0; i < num; i++)
        {
            MfcClass mfcClass = mfcClassReader.ReadObject(reader);
            if (mfcClass.ClassName == "CTVirtualParam")
            {
                MeasParam item = virtualParamSerialiser.Deserialize(reader, mfcClassReader);
                list.Add(item);
                continue;
            }
            throw new NotImplementedException("Deserialisation for " + mfcClass.ClassName + " not implemented");
        }
        return list;
    }

    private VirtualParameterSectionCArchive ProcessSerialisedArchive(byte[] decompressedArchive)
    {
        using MemoryStream input = new MemoryStream(decompressedArchive);
        using StarBinaryReader reader = new StarBinaryReader(input);
        VirtualParameterSectionCArchive result = new VirtualParameterSectionCArchive();
        MfcClassReader mfcClassReader = new MfcClassReader();
        // A zero presence byte returns an archive with all three collections at their defaults. A
        // non-zero byte needs these three reads in this order, because each one starts where the
        // previous one stopped.
        if (reader.ReadByte() > 0)
        {
            result.MeasParams = DeserialiseParams(reader, mfcClassReader);
            result.Conversions = DeserialiseConversions(reader, mfcClassReader);
            result.GroupMap = DeserialiseParamGroups(reader, mfcClassReader);
        }
        return result;
    }
}
