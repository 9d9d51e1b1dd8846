/*
 * Reads the file header: the CTEmbeddedProgram class record, document metadata, the application
 * set, the owner id, the ECU symbol, the program binary buffer, the file name and the source file
 * description. The fields are read strictly in stream order, and some are present only for certain
 * class or document schema values. The binary buffer read here supplies the image count that
 * PgvSerialiser later passes to the body reader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using IAppSetSerialiser = MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common.IAppSetSerialiser;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// PGV Header Serialiser
/// </summary>
/// <seealso cref="IPgvHeaderSerialiser" />
internal class PgvHeaderSerialiser : IPgvHeaderSerialiser
{
    #region Constants

    /// <summary>
    /// OwnerId used when the class schema is below 12 and the stream therefore has no owner field.
    /// </summary>
    private const ushort UnknownTeamId                  = 65535;
    private const string ClassNameEmbeddedProgram       = "CTEmbeddedProgram";
    private const ushort DocumentSchema3                = 3;
    private const ushort EmbeddedprogramSchema1         = 1;
    private const ushort EmbeddedprogramSchema12        = 12;
    private const ushort EmbeddedprogramSchema6         = 6;
    private const ushort EmbeddedprogramSchema8         = 8;

    #endregion

    #region Fields

    private readonly IAppSetSerialiser                      appSetSerialiser;
    private readonly IBinaryBufferSerialiser                binaryBufferSerialiser;
    private readonly ISourceDescriptionSerialiser sourceDescriptionSerialiser;

    #endregion

    public PgvHeaderSerialiser(IAppSetSerialiser appSetSerialiser, ISourceDescriptionSerialiser sourceDescriptionSerialiser, IBinaryBufferSerialiser binaryBufferSerialiser)
    {
        this.appSetSerialiser           = appSetSerialiser;
        this.sourceDescriptionSerialiser = sourceDescriptionSerialiser;
        this.binaryBufferSerialiser      = binaryBufferSerialiser;
    }

    #region Implementation of IHeaderSerializer

    /// <summary>
    /// PGV Header Deserialiser
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="classReader"></param>
    /// <exception cref="System.Exception">Header Class Name Error
    /// or
    /// Header Class Schema Error</exception>
    public PgvHeader Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var header = new PgvHeader();

        var startClass = classReader.ReadClass(reader);
        if (startClass.ClassName != ClassNameEmbeddedProgram)
        {
            throw new Exception($"Header Class Name Error");
        }

        // Together with the next check this limits the class schema to 6, 7, 8 or 12; for example
        // 9 through 11 are rejected and 12 is accepted.
        if (startClass.Schema < EmbeddedprogramSchema6)
        {
            throw new Exception($"Header Class Schema Error");
        }

        if (startClass.Schema > EmbeddedprogramSchema8 && startClass.Schema != EmbeddedprogramSchema12)
        {
            throw new Exception($"Header Class Schema Error");
        }

        // Schema 6 is the only accepted value for which RdaSupported is false.
        header.RdaSupported = startClass.Schema > EmbeddedprogramSchema6;

        // The document schema is a separate UInt32 read after the class record, and it decides
        // whether a build version follows.
        header.Schema     = reader.ReadUInt32();
        
        if (header.Schema >= DocumentSchema3)
        {
            header.BuildVersion = reader.ReadUInt32();
        }
        header.SavedBy    = reader.ReadCString();
        header.SavedOn    = reader.ReadCDateTime();
        header.Comment    = reader.ReadCString();
        header.Notes      = reader.ReadCString();
        header.AppSet     = appSetSerialiser.Deserialize(reader, classReader);

        // The owner id is present in the stream only for class schema 12.
        header.OwnerId = startClass.Schema >= EmbeddedprogramSchema12 ? reader.ReadUInt16() : UnknownTeamId;

        // A document schema of 1 throws here, after the metadata, AppSet and owner fields have
        // already been consumed.
        switch (header.Schema)
        {
            case EmbeddedprogramSchema1: throw new NotImplementedException($"Schema {EmbeddedprogramSchema1} is not implemented for type {nameof(PgvHeader)}");
        }

        header.EcuSymbol = reader.ReadCString();

        var ids = header.AppSet.AppIds[0];
        // The buffer read here fixes the number of binary images that the body sections 4 and 5
        // expect.
        header.ProgramBinaryBuffer = binaryBufferSerialiser.Deserialise(reader, classReader);
        header.FileName            = reader.ReadCString();

        header.SourceDescription = sourceDescriptionSerialiser.Deserialise(reader, classReader);
        return header;
    }

    #endregion
}
