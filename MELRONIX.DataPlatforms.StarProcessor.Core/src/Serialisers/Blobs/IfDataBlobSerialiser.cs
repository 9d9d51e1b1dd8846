/*
 * Sends an optional interface data blob to the reader for its concrete class. OptionalDeserialise
 * reads a presence flag. When the flag is set, it reads an MFC object header and uses the class
 * name to pass the stream to the TpTagSm, PaTagSm or DpTagSm serialiser, storing the result in the
 * matching IfDataBlob property, so at most one of them is filled. Validate is the shared check
 * that other blob readers call to consume and verify the 32-bit base blob schema.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

internal class IfDataBlobSerialiser : IIfDataBlobSerialiser
{
    private const string ClassNameDataBlobDpTagSm = "CTIfDataBlobDpTagSm";

    private const string ClassNameDataBlobPaTagSm = "CTIfDataBlobPaTagSm";

    private const string ClassNameDataBlobTpTagSm = "CTIfDataBlobTpTagSm";

    private const uint IfdatablobSchema1 = 0x100u;

    private readonly IIfDataBlobDpTagSmSerialiser ifDataBlobDpTagSmSerialiser;

    private readonly IIfDataBlobPaTagSmSerialiser ifDataBlobPaTagSmSerialiser;

    private readonly IIfDataBlobTpTagSmSerialiser ifDataBlobTpTagSmSerialiser;

    public IfDataBlobSerialiser(IIfDataBlobTpTagSmSerialiser ifDataBlobTpTagSmSerialiser, IIfDataBlobPaTagSmSerialiser ifDataBlobPaTagSmSerialiser, IIfDataBlobDpTagSmSerialiser ifDataBlobDpTagSmSerialiser)
    {
        this.ifDataBlobTpTagSmSerialiser = ifDataBlobTpTagSmSerialiser;
        this.ifDataBlobPaTagSmSerialiser = ifDataBlobPaTagSmSerialiser;
        this.ifDataBlobDpTagSmSerialiser = ifDataBlobDpTagSmSerialiser;
    }

    public IfDataBlob OptionalDeserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        IfDataBlob ifDataBlob = new IfDataBlob();
        // When the flag is false nothing more is read. The returned IfDataBlob has Serialised at
        // its default and every sub-blob unset.
        if (reader.ReadBool())
        {
            ifDataBlob.Serialised = true;
            MfcClass mfcClass = mfcClassReader.ReadObject(reader);
            // Class names are compared exactly and are case-sensitive. An unknown name throws
            // NotSupportedException after the object header has been consumed.
            switch (mfcClass.ClassName)
            {
                case "CTIfDataBlobTpTagSm":
                    ifDataBlob.IfDataBlobTpTagSm = ifDataBlobTpTagSmSerialiser.Deserialise(reader, mfcClassReader);
                    break;
                case "CTIfDataBlobPaTagSm":
                    ifDataBlob.IfDataBlobPaTagSm = ifDataBlobPaTagSmSerialiser.Deserialise(reader, mfcClassReader);
                    break;
                case "CTIfDataBlobDpTagSm":
                    ifDataBlob.IfDataBlobDpTagSm = ifDataBlobDpTagSmSerialiser.Deserialise(reader, mfcClassReader);
                    break;
                default:
                    throw new NotSupportedException($"Handling of type {"IfDataBlob"} class {mfcClass.ClassName} is not supported.");
            }
        }
        return ifDataBlob;
    }

    /// <summary>
    /// Always consumes 4 bytes, and only 0x100 passes. Callers must therefore call it only when the
    /// stream is at the base schema.
    /// </summary>
    public void Validate(StarBinaryReader reader)
    {
        if (reader.ReadUInt32() != IfdatablobSchema1)
        {
            throw new Exception("Bad Schema");
        }
    }
}
