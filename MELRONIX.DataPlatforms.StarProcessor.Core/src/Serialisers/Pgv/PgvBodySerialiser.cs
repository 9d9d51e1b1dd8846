/*
 * Walks the numbered sections of the body that follows the header. Each section begins with a
 * UInt32 size, and the section's position in the list decides how it is read. Sections without a
 * reader here are jumped over using their size. Parsed sections are not re-aligned afterwards, so
 * each serialiser must consume exactly its section. binaryImageCount comes from the header and
 * tells both buffer sections how many images to read.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// PGV Body Serialiser
/// </summary>
/// <seealso cref="IPgvBodySerialiser" />
internal class PgvBodySerialiser : IPgvBodySerialiser
{
    #region Fields

    private readonly IBinaryBufferSerialiser            binaryBufferSerialiser;
    private readonly IControllerListSerialiser          controllerListSerialiser;
    private readonly IEcuParameterDescriptionSerialiser ecuParameterDescriptionSerialiser;
    private readonly ISubDocumentSerialiser             subDocumentSerialiser;

    #endregion

    public PgvBodySerialiser(IBinaryBufferSerialiser binaryBufferSerialiser, IEcuParameterDescriptionSerialiser ecuParameterDescriptionSerialiser, IControllerListSerialiser controllerListSerialiser,
                             ISubDocumentSerialiser subDocumentSerialiser)
    {
        this.binaryBufferSerialiser            = binaryBufferSerialiser;
        this.ecuParameterDescriptionSerialiser = ecuParameterDescriptionSerialiser;
        this.controllerListSerialiser          = controllerListSerialiser;
        this.subDocumentSerialiser             = subDocumentSerialiser;
    }

    #region Implementation of IBodySerialiser

    /// <summary>
    /// PGV Body Deserialiser
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="classReader"></param>
    /// <param name="binaryImageCount"></param>
    public PgvBody Deserialise(StarBinaryReader reader, MfcClassReader classReader, int binaryImageCount)
    {
        var pgvBody = new PgvBody();
        // The section count comes first, and sections are numbered from 1, so the loop index is
        // used directly as the section number.
        pgvBody.SectionCount = reader.ReadUInt32();

        for (var index = 1; index <= pgvBody.SectionCount; index++)
        {
            // The size is read before the section body. The skip below subtracts 4, so the stored
            // size also counts these four bytes.
            var sectionSize = reader.ReadUInt32();
            var success     = true;

            switch (index)
            {
                case 1:
                    // Validate only reads a schema value and either returns true or throws, so
                    // section 1 is never skipped by size.
                    success = subDocumentSerialiser.Validate(reader);
                    break;
                case 2:
                    pgvBody.AsapDriverId = reader.ReadUInt32();
                    break;
                case 3:
                    pgvBody.ControllerList = controllerListSerialiser.Deserialise(reader, classReader);
                    break;
                case 4:
                    // Section 4 holds only the buffer data, while section 5 first reads a buffer
                    // header through Deserialise, discards it, and then reads its data.
                    pgvBody.ProgramBufferData = binaryBufferSerialiser.DeserialiseData(reader, classReader, binaryImageCount);
                    break;
                case 5:
                    binaryBufferSerialiser.Deserialise(reader, classReader);
                    pgvBody.DataBuffer = binaryBufferSerialiser.DeserialiseData(reader, classReader, binaryImageCount);
                    break;
                case 6:
                    pgvBody.ParamsDescription = ecuParameterDescriptionSerialiser.Deserialise(reader, classReader);
                    break;
                case 7: 
                case 8:
                case 9:
                case 10:
                    success = false;
                    break;
                case 11:
                    pgvBody.ControllerRowData = ecuParameterDescriptionSerialiser.DeserialiseRowDataArray(reader, classReader);
                    break; 
                case 12:
                default:
                    // Section 12 and any later section are not parsed and are jumped over using
                    // their stored size.
                    success = false;
                    break;
            }

            if (!success)
            {
                // Skips to the end of the section, counted from where its size field began. For
                // example, a size field at offset 100 holding 20 leaves Position at 104 after the
                // read, and 104 + 20 - 4 moves the reader to 120.
                reader.Position = reader.Position + sectionSize - 4;
            }
        }
        return pgvBody;
    }

    #endregion
}
