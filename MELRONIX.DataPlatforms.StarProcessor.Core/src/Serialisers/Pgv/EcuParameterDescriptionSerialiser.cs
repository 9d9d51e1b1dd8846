/*
 * Reads the ECU parameter-description block from the binary stream. A class header with schema 6
 * comes first, then a count of sections, and each numbered section goes to its own reader. Section
 * 1 creates the EcuParameterDescriptions object, and sections 2 to 4 fill more properties on that
 * same object. Section 2 is a fixed run of name-keyed tables. Each table helper checks the class
 * name of every entry and hands the body to an injected serialiser. Sections above 4 are skipped
 * using their size. DeserialiseRowDataArray is a separate entry point that reads a counted array
 * of fixed-layout row records.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of EcuParameterDescriptions
/// </summary>
internal class EcuParameterDescriptionSerialiser : IEcuParameterDescriptionSerialiser
{
    /// <summary>
    /// Class names that each table entry's object header must carry; an entry with any other name
    /// stops the whole read with NotSupportedException.
    /// </summary>
    private const string ClassName1ArrayParam = "CTArrayParam";
    private const string ClassName1AxisMapParam = "CT1AxisMapParam";
    private const string ClassName2AxisMapParam = "CT2AxisMapParam";
    private const string ClassName3AxisMapParam = "CT3AxisMapParam";
    private const string ClassNameErrorGroup = "CTErrorGroup";
    private const string ClassNameRecordLayout = "CTRecordLayout";
    private const string ClassNameScalarParam = "CTScalarParam";
    private const string ClassNameStdAxis = "CTStdAxis";
    private const string ClassNameStringParam = "CTStringParam";
    /// <summary>
    /// Deserialise accepts only class schema 6.
    /// </summary>
    private const int EcuParameterDescriptionSchema6 = 6;
    /// <summary>
    /// Section numbers are loop positions in DeserialiseSections, not values read from the stream,
    /// so the Nth section in the stream is always treated as section N.
    /// </summary>
    private const int EcuSection1 = 1;
    private const int EcuSection2 = 2;
    private const int EcuSection3 = 3;
    private const int EcuSection4 = 4;

    /// <summary>
    /// Injected serialisers, one per nested type; each gets the same reader and classReader, so
    /// every read advances one shared stream position.
    /// </summary>
    private readonly IArrayParamSerialiser arrayParamSerialiser;
    private readonly IAxisMapParamSerialiser axisMapParamSerialiser;
    private readonly IAxisSerialiser axisSerialiser;
    private readonly IErrorGroupSerialiser errorGroupSerialiser;
    private readonly IEventDescriptionSerialiser eventDescriptionSerialiser;
    private readonly IParameterDescriptionsSerialiser parameterDescriptionsSerialiser;
    private readonly IRecordLayoutSerialiser recordLayoutSerialiser;
    private readonly IScalarParamSerialiser scalarParamSerialiser;
    private readonly IStringParamSerialiser stringParamSerialiser;

    public EcuParameterDescriptionSerialiser(IParameterDescriptionsSerialiser parameterDescriptionsSerialiser,
        IRecordLayoutSerialiser recordLayoutSerialiser, IStringParamSerialiser stringParamSerialiser,
        IEventDescriptionSerialiser eventDescriptionSerialiser, IErrorGroupSerialiser errorGroupSerialiser,
        IAxisSerialiser axisSerialiser, IScalarParamSerialiser scalarParamSerialiser,
        IArrayParamSerialiser arrayParamSerialiser, IAxisMapParamSerialiser axisMapParamSerialiser)
    {
        this.parameterDescriptionsSerialiser = parameterDescriptionsSerialiser;
        this.recordLayoutSerialiser = recordLayoutSerialiser;
        this.stringParamSerialiser = stringParamSerialiser;
        this.eventDescriptionSerialiser = eventDescriptionSerialiser;
        this.errorGroupSerialiser = errorGroupSerialiser;
        this.axisSerialiser = axisSerialiser;
        this.scalarParamSerialiser = scalarParamSerialiser;
        this.arrayParamSerialiser = arrayParamSerialiser;
        this.axisMapParamSerialiser = axisMapParamSerialiser;
    }

    /// <summary>
    /// Reads the class header; for schema 6 it reads the sections that follow, and any other schema
    /// throws NotSupportedException before any section byte is read.
    /// </summary>
    public EcuParameterDescriptions Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var mfcClass = classReader.DeserializeClass(reader);
        if (mfcClass.Schema == EcuParameterDescriptionSchema6)
        {
            return DeserialiseSections(reader, classReader);
        }
        throw new NotSupportedException(
            $"Class {mfcClass.ClassName} is not supported for type ThreeAxisMapParam");
    }

    /// <summary>
    /// Reads a count followed by that many row records, each laid out as row offset, row number,
    /// byte order, start, size and a 4-byte checksum; classReader is not used. The fields reach the
    /// ControllerRowData constructor in a different order from the stream order, so a change to
    /// either side must keep the mapping by meaning. A count of zero gives an empty array.
    /// </summary>
    public ControllerRowData[] DeserialiseRowDataArray(StarBinaryReader reader, MfcClassReader classReader)
    {
        var arraySize = reader.ReadCount();

        var array = new ControllerRowData[arraySize];

        for (var i = 0; i < arraySize; ++i)
        {
            var rowOffset = reader.ReadInt32();
            // The byte cast keeps only the low 8 bits of the value, so 0x00000103 becomes 3.
            var rowNo = (byte)reader.ReadDWord();
            // The enum cast does not check that the value is a defined ByteOrder member.
            var byteOrder = (ByteOrder)reader.ReadDWord();
            var start = reader.ReadDWord();
            var size = reader.ReadDWord();
            var array2Bytes = reader.ReadBytes(4);
            var checksum = new ushort[2];
            // The four bytes are copied raw into two ushorts in the platform's native byte order;
            // on a little-endian machine the bytes 01 02 03 04 give 0x0201 and 0x0403.
            Buffer.BlockCopy(array2Bytes, 0, checksum, 0, 4);

            array[i] = new ControllerRowData(start, byteOrder, rowNo, size, rowOffset, checksum);
        }

        return array;
    }

    /// <summary>
    /// Reads the section 3 table: a count, then for each entry a name string and an object header
    /// whose class must be CTErrorGroup; the table name is written onto the group that the nested
    /// serialiser returns.
    /// </summary>
    private List<ErrorGroup> DeserialiseErrorGroups(StarBinaryReader reader, MfcClassReader classReader)
    {
        var errorGroups = new List<ErrorGroup>();

        // table of ErrorGroups
        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            var name = reader.ReadCString();
            // Only the class name of this object header is checked here; the group body, which
            // starts with its own class header, is read by the error-group serialiser.
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassNameErrorGroup)
            {
                var errorGroup = errorGroupSerialiser.Deserialise(reader, classReader);

                errorGroup.Name = name;

                errorGroups.Add(errorGroup);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type ThreeAxisMapParam");
            }
        }

        return errorGroups;
    }

    /// <summary>
    /// Walks sections 1 to nrOfSections, each preceded by a 32-bit size. Size is only used to skip
    /// unknown sections, so the readers for known sections must consume exactly their section's
    /// bytes, or every later section is read from the wrong position.
    /// </summary>
    private EcuParameterDescriptions DeserialiseSections(StarBinaryReader reader, MfcClassReader classReader)
    {
        EcuParameterDescriptions paramDescs = null;

        // A count of 0 skips the loop and returns null, because paramDescs is only created by
        // section 1.
        var nrOfSections = reader.ReadUInt32();

        for (var section = EcuSection1; section <= nrOfSections; ++section)
        {
            var size = reader.ReadUInt32();

            // exit stays true for a handled section; false marks a section that must be skipped.
            var exit = true;

            switch (section)
            {
                // Must run before the other cases, which set properties on paramDescs; the loop
                // order guarantees this.
                case EcuSection1:
                    //CTParameterDescriptions
                    paramDescs =
                        new EcuParameterDescriptions(
                            parameterDescriptionsSerialiser.Deserialise(reader, classReader));

                    break;

                // The eight tables are read back to back in this fixed stream order, with no size
                // or marker between them, so reordering these calls would misread every table
                // after the change.
                case EcuSection2:

                    //CTRecordLayouts
                    paramDescs.RecordLayouts = DeserialiseRecordLayouts(reader, classReader);

                    paramDescs.Axes = DeserialiseAxes(reader, classReader);

                    paramDescs.ScalarParams = DeserialiseScalarParams(reader, classReader);

                    paramDescs.OneAxisMapParams = Deserialise1AxisMapParams(reader, classReader);

                    paramDescs.TwoAxisMapParams = Deserialise2AxisMapParams(reader, classReader);

                    paramDescs.ThreeAxisMapParams = Deserialise3AxisMapParams(reader, classReader);

                    paramDescs.ArrayParams = DeserialiseArrayParams(reader, classReader);

                    paramDescs.StringParams = DeserialiseStringParams(reader, classReader);

                    break;

                case EcuSection3:
                    paramDescs.ErrorGroups = DeserialiseErrorGroups(reader, classReader);
                    break;

                case EcuSection4:
                    //CTEventDescription
                    paramDescs.EventsDescription =
                        eventDescriptionSerialiser.Deserialise(reader, classReader);
                    break;

                default:
                    exit = false;
                    break;
            }

            if (!exit)
            {
                // we do not know section, so we need to skip it
                var sectionEnd = reader.Position + size - sizeof(uint);
                // The size is read before the section body, so the arithmetic treats it as
                // counting its own 4-byte field: a size of 20 read at position 100 leaves the
                // reader at 104, and 104 + 20 - 4 = 120 is where the next section starts.
                reader.Position = sectionEnd;
            }
        }

        return paramDescs;
    }

    /// <summary>
    /// Same table layout as the error-group table, with entries of class CTRecordLayout whose table
    /// names are copied onto the results.
    /// </summary>
    private List<RecordLayout> DeserialiseRecordLayouts(StarBinaryReader reader, MfcClassReader classReader)
    {
        var recordLayout = new List<RecordLayout>();

        // table of RecordLayouts
        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            var name = reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassNameRecordLayout)
            {
                var rec = recordLayoutSerialiser.Deserialise(reader, classReader);

                rec.Name = name;

                recordLayout.Add(rec);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type ThreeAxisMapParam");
            }
        }

        return recordLayout;
    }

    /// <summary>
    /// Same table layout, with CTStdAxis entries read through DeserialiseStdAxis.
    /// </summary>
    private List<StdAxis> DeserialiseAxes(StarBinaryReader reader, MfcClassReader classReader)
    {
        var axes = new List<StdAxis>();

        // table of CTStdAxis
        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            var name = reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassNameStdAxis)
            {
                var axis = axisSerialiser.DeserialiseStdAxis(reader, classReader);

                axis.Name = name;

                axes.Add(axis);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type ThreeAxisMapParam");
            }
        }

        return axes;
    }

    /// <summary>
    /// Same table layout, with CTScalarParam entries.
    /// </summary>
    private List<ScalarParam> DeserialiseScalarParams(StarBinaryReader reader, MfcClassReader classReader)
    {
        var scalarParams = new List<ScalarParam>();
        // table of CTScalarParam
        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            var name = reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassNameScalarParam)
            {
                var param = scalarParamSerialiser.Deserialise(reader, classReader);

                param.Name = name;

                scalarParams.Add(param);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type ThreeAxisMapParam");
            }
        }

        return scalarParams;
    }

    /// <summary>
    /// Same table layout, with CT1AxisMapParam entries read through the shared axis-map serialiser.
    /// </summary>
    private List<OneAxisMapParam> Deserialise1AxisMapParams(StarBinaryReader reader, MfcClassReader classReader)
    {
        var axisMapParams = new List<OneAxisMapParam>();

        // table of CT1AxisMapParam
        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            var name = reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassName1AxisMapParam)
            {
                var param = axisMapParamSerialiser.DeserialiseOneAxisMapParam(reader, classReader);

                param.Name = name;

                axisMapParams.Add(param);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type ThreeAxisMapParam");
            }
        }

        return axisMapParams;
    }

    /// <summary>
    /// Same table layout, with CT2AxisMapParam entries read through the shared axis-map serialiser.
    /// </summary>
    private List<TwoAxisMapParam> Deserialise2AxisMapParams(StarBinaryReader reader, MfcClassReader classReader)
    {
        var axisMapParams = new List<TwoAxisMapParam>();

        // table of CT2AxisMapParam
        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            var name = reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassName2AxisMapParam)
            {
                var param = axisMapParamSerialiser.DeserialiseTwoAxisMapParam(reader, classReader);

                param.Name = name;

                axisMapParams.Add(param);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type ThreeAxisMapParam");
            }
        }

        return axisMapParams;
    }

    private static List<ThreeAxisMapParam> Deserialise3AxisMapParams(StarBinaryReader reader,
        MfcClassReader classReader)
    {
        var axisMapParams = new List<ThreeAxisMapParam>();

        // table of CT3AxisMapParam 
        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassName3AxisMapParam)
            {
                // not implemented
                throw new NotImplementedException(
                    $"Class {mfcClass.ClassName} is not implemented for type ThreeAxisMapParam");
            }

            throw new NotSupportedException(
                $"Class {mfcClass.ClassName} is not supported for type ThreeAxisMapParam");
        }

        return axisMapParams;
    }

    /// <summary>
    /// Reads the CTArrayParam table; the entry name is read only to advance the reader and is not
    /// stored on the result.
    /// </summary>
    private List<ArrayParam> DeserialiseArrayParams(StarBinaryReader reader, MfcClassReader classReader)
    {
        var arrayParams = new List<ArrayParam>();

        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassName1ArrayParam)
            {
                var param = arrayParamSerialiser.Deserialise(reader, classReader);

                arrayParams.Add(param);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type ArrayParam");
            }
        }

        return arrayParams;
    }

    /// <summary>
    /// Reads the CTStringParam table; as with array params, the entry name only advances the reader
    /// and is not stored.
    /// </summary>
    private List<StringParam> DeserialiseStringParams(StarBinaryReader reader, MfcClassReader classReader)
    {
        var stringParameters = new List<StringParam>();

        // table of CTStringParam
        var count = reader.ReadCount();

        for (var i = 0; i < count; ++i)
        {
            // name
            reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == ClassNameStringParam)
            {
                var stringParam = stringParamSerialiser.Deserialise(reader, classReader);
                stringParameters.Add(stringParam);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type StringParam");
            }
        }

        return stringParameters;
    }
}
