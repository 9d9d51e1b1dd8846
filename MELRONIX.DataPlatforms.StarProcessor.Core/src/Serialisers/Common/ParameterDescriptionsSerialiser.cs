/*
 * Reads a parameter description section. It has a 16-bit schema header (256 or 272), an original
 * name, a type built from two 32-bit words and a location type. Four collections follow in fixed
 * order: conversions, parameters, parameter groups and an optional IfDataBlob. Each entry is a
 * name or key followed by a tagged class object, and the class name picks the serialiser that
 * reads the body. An unknown class name anywhere aborts the whole section with
 * NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal class ParameterDescriptionsSerialiser : IParameterDescriptionsSerialiser
{
    private const string ClassNameEcuParam = "CTEcuParam";

    private const string ClassNameInputParam = "CTInputParam";

    private const string ClassNameFreeConv = "CTFreeConv";

    private const string ClassNameParamGroup = "CTParamGroup";

    private const string ClassNameRationalConv = "CTRationalConv";

    private const string ClassNameTableConv = "CTTableConv";

    private const string ClassNameTextConv = "CTTextConv";

    private const ushort ParamsdescSchema1 = 256;

    private const ushort ParamsdescSchema2 = 272;

    private readonly IConvSerialiser convSerialiser;

    private readonly IEcuParamSerialiser ecuParamSerialiser;

    private readonly IInputParamSerialiser inputParamSerialiser;

    private readonly IIfDataBlobSerialiser ifDataBlobSerialiser;

    private readonly IParamGroupSerialiser paramGroupSerialiser;

    public ParameterDescriptionsSerialiser(IParamGroupSerialiser paramGroupSerialiser, IEcuParamSerialiser ecuParamSerialiser, IIfDataBlobSerialiser ifDataBlobSerialiser, IConvSerialiser convSerialiser, IInputParamSerialiser inputParamSerialiser)
    {
        this.paramGroupSerialiser = paramGroupSerialiser;
        this.ecuParamSerialiser = ecuParamSerialiser;
        this.ifDataBlobSerialiser = ifDataBlobSerialiser;
        this.convSerialiser = convSerialiser;
        this.inputParamSerialiser = inputParamSerialiser;
    }

    public ParameterDescriptions Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var parameterDescriptions = new ParameterDescriptions();
        var schema = reader.ReadUInt16();
        parameterDescriptions.Schema = schema;
        // Only 256 and 272 are accepted. Any other schema throws before any body is read.
        if (schema == ParamsdescSchema1 || schema == ParamsdescSchema2)
        {
            if (schema >= ParamsdescSchema2)
            {
                // Schema 272 carries an extra class header here. It is read only to advance the
                // stream, and its result is dropped.
                classReader.DeserializeClass(reader);
            }

            parameterDescriptions.OriginalName = reader.ReadCString();

            var dwordLow = reader.ReadUInt32();
            var dwordHigh = reader.ReadUInt32();
            // The low word is read first, then the high word, and they are passed in that order to
            // DWordsToQWord.
            parameterDescriptions.ParamType = TDataTypeUtilsH.DWordsToQWord(dwordLow, dwordHigh);
            parameterDescriptions.LocationType = reader.ReadUInt32();

            // These four reads must stay in this order, because the stream has no markers between
            // the collections.
            parameterDescriptions.Conversions = DeserializeConversions(reader, classReader);
            parameterDescriptions.Params = DeserializeParams(reader, classReader);
            parameterDescriptions.ParamGroups = DeserialiseParamGroups(reader, classReader);
            parameterDescriptions.IfDataBlob = ifDataBlobSerialiser.OptionalDeserialise(reader, classReader);
        }
        else
        {
            throw new NotSupportedException($"Handling of type {"ConfigCanParameterSection"} schema {schema} is not supported.");
        }

        return parameterDescriptions;
    }

    /// <summary>
    /// Groups keep stream order in a list of pairs, so a name that repeats gives separate entries
    /// instead of replacing the earlier one.
    /// </summary>
    private List<SerializableKeyValuePair<string, ParamGroup>> DeserialiseParamGroups(StarBinaryReader reader, MfcClassReader classReader)
    {
        var count = reader.ReadCount();
        var paramGroups = new List<SerializableKeyValuePair<string, ParamGroup>>();
        for (var i = 0; i < count; i++)
        {
            var name = reader.ReadCString();
            var classInfo = classReader.ReadObject(reader);
            if (classInfo.ClassName == ClassNameParamGroup)
            {
                var value = paramGroupSerialiser.Deserialize(reader, classReader);
                paramGroups.Add(new SerializableKeyValuePair<string, ParamGroup>(name, value));
            }
            else
            {
                throw new NotSupportedException($"Handling of type {"SerializableKeyValuePair"} class {classInfo.ClassName} is not supported.");
            }
        }

        return paramGroups;
    }

    private List<Conversion> DeserializeConversions(StarBinaryReader reader, MfcClassReader classReader)
    {
        var conversions = new List<Conversion>();
        var count = reader.ReadCount();

        for (var i = 0; i < count; i++)
        {
            var conversion = new Conversion();
            conversion.Name = reader.ReadCString();

            var classInfo = classReader.ReadObject(reader);

            // Exactly one Is flag and its matching field are set per conversion, depending on the
            // class name.
            switch (classInfo.ClassName)
            {
                case ClassNameTextConv:
                    conversion.IsText = true;
                    conversion.TextConversion = convSerialiser.DeserialiseTextConv(reader, classReader);
                    break;
                case ClassNameRationalConv:
                    conversion.IsRational = true;
                    conversion.RationalConv = convSerialiser.DeserialiseRationalConv(reader, classReader);
                    break;
                case ClassNameFreeConv:
                    conversion.IsFree = true;
                    conversion.FreeConversion = convSerialiser.DeserialiseFreeConv(reader, classReader);
                    break;
                case ClassNameTableConv:
                    conversion.IsTable = true;
                    conversion.TableConv = convSerialiser.DeserialiseTableConv(reader, classReader);
                    break;
                default:
                    throw new NotSupportedException($"Handling of type {"Conversion"} class {classInfo.ClassName} is not supported.");
            }

            conversions.Add(conversion);
        }

        return conversions;
    }

    private List<SerializableKeyValuePair<string, EcuParam>> DeserializeParams(StarBinaryReader reader, MfcClassReader classReader)
    {
        var count = reader.ReadCount();
        var ecuParams = new List<SerializableKeyValuePair<string, EcuParam>>();
        for (var i = 0; i < count; i++)
        {
            var key = reader.ReadCString();

            var classInfo = classReader.ReadObject(reader);

            switch (classInfo.ClassName)
            {
                case ClassNameInputParam:
                {
                    // The InputParamSerialiser reads the whole InputParam so the stream stays
                    // aligned, but only its EcuParam part is stored under the key.
                    var inputParam = inputParamSerialiser.Deserialize(reader, classReader);
                    ecuParams.Add(new SerializableKeyValuePair<string, EcuParam>(key, inputParam.EcuParam));
                    break;
                }
                case ClassNameEcuParam:
                {
                    var ecuParam = ecuParamSerialiser.Deserialize(reader, classReader);
                    ecuParams.Add(new SerializableKeyValuePair<string, EcuParam>(key, ecuParam));
                    break;
                }
                // Only CTInputParam and CTEcuParam are allowed as parameter classes.
                default:
                    throw new NotSupportedException($"Handling of type {"EcuParam"} class {classInfo.ClassName} is not supported.");
            }
        }

        return ecuParams;
    }
}
