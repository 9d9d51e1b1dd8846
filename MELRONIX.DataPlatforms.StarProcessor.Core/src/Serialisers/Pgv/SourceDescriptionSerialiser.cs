/*
 * Reads the source description that ends the file header: a class header followed by a list of
 * detail file names. Deserialize rejects schema 5 and passes every other value to
 * SerializePreSchema5. That method decodes only schema 4, throws NotImplementedException for
 * schemas 1 to 3, and throws NotSupportedException for the rest.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Source Description Serialiser
/// </summary>
/// <seealso cref="ISourceDescriptionSerialiser" />
internal class SourceDescriptionSerialiser : ISourceDescriptionSerialiser
{
    #region Constants

    private const ushort SourceDescriptionSchema1 = 1;
    private const ushort SourceDescriptionSchema2 = 2;
    private const ushort SourceDescriptionSchema3 = 3;
    private const ushort SourceDescriptionSchema4 = 4;
    private const ushort SourceDescriptionSchema5 = 5;

    #endregion

    #region Implementation of ISourceDescriptionSerialiser

    /// <summary>
    /// Source Description Deserialiser
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="classReader"></param>
    /// <exception cref="System.NotSupportedException">Class Not Supported</exception>
    public SourceDescription Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var classHeader = classReader.DeserializeClass(reader);
        var schema      = classHeader.Schema;

        // Schema 5 is rejected here so that it never reaches the pre-schema-5 path.
        switch (schema)
        {
            case SourceDescriptionSchema5: throw new NotImplementedException($"Schema {SourceDescriptionSchema5} is not implemented for type {nameof(SourceDescription)}");
            default: return SerializePreSchema5(reader, schema);
        }
    }

    #endregion

    #region Serializer Methods

    /// <summary>
    /// Schema 4 is eleven consecutive C strings. Each one must be read in order, because the
    /// strings carry no tags and a missed read shifts every later field.
    /// </summary>
    private static SourceDescription SerializePreSchema5(StarBinaryReader reader, ushort nSchema)
    {
        var sourceDescription = new SourceDescription();

        switch (nSchema)
        {
            case SourceDescriptionSchema1:
            case SourceDescriptionSchema2:
            case SourceDescriptionSchema3: throw new NotImplementedException($"Schema {nSchema} is not implemented for type {nameof(SourceDescription)}");
            case SourceDescriptionSchema4:
                sourceDescription.DetailControllersFilename     = reader.ReadCString();
                sourceDescription.DetailEventsFilename          = reader.ReadCString();
                sourceDescription.DetailSensorsFilename         = reader.ReadCString();
                sourceDescription.DetailInjectorFilename        = reader.ReadCString();
                sourceDescription.DetailSensorSwitchesFilename  = reader.ReadCString();
                // This string is stored in Unused, but it is still read, because the later file
                // names follow it in the stream.
                sourceDescription.Unused                        = reader.ReadCString();
                sourceDescription.DetailLiveAutoTuneFilename    = reader.ReadCString();
                sourceDescription.DetailAdjustableParamsFilename = reader.ReadCString();
                sourceDescription.DetailHexFilename             = reader.ReadCString();
                sourceDescription.DetailAsap2Filename           = reader.ReadCString();
                sourceDescription.DetailErrorsFilename          = reader.ReadCString();

                break;
            default: throw new NotSupportedException($"Schema {nSchema} is not supported for type {nameof(SourceDescription)}");
        }

        return sourceDescription;
    }

    #endregion
}
