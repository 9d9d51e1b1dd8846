/*
 * Checks that a KpTagAtlas blob has a layout this reader accepts, consuming its bytes without
 * keeping any values. Validate reads the MFC class schema, rejects 258, and passes the rest to
 * DeserializePreSchema3. That method has the shared base-blob serialiser check the base schema,
 * then for 257 reads a counted-pointer array and finally a count that must be zero. Unsupported or
 * non-empty content ends in an exception, because nothing is returned.
 */
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

internal class IfDataBlobKpTagAtlasSerialiser : IIfDataBlobKpTagAtlasSerialiser
{
    private const ushort CountedptrArraySchema1 = 1;

    private const ushort IfdatablobkptagatlasSchema1 = 256;

    private const ushort IfdatablobkptagatlasSchema2 = 257;

    private const ushort IfdatablobkptagatlasSchema3 = 258;

    /// <summary>
    /// This is the shared base-blob checker. Its Validate consumes the 32-bit base schema that
    /// comes before the KpTagAtlas fields.
    /// </summary>
    private readonly IIfDataBlobSerialiser ifDataBlobSerialiser;

    public IfDataBlobKpTagAtlasSerialiser(IIfDataBlobSerialiser ifDataBlobSerialiser)
    {
        this.ifDataBlobSerialiser = ifDataBlobSerialiser;
    }

    public void Validate(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        ushort num = mfcClassReader.DeserializeClass(reader).Schema;
        if (num == 258)
        {
            throw new NotImplementedException($"Handling of type IfDataBlobKpTagAtlas schema {(ushort)258} is not implemented.");
        }
        DeserializePreSchema3(reader, num);
    }

    private static void DeserializeArray(StarBinaryReader reader)
    {
        // The counted-pointer array carries its own 16-bit schema, and only 1
        // (CountedptrArraySchema1) is accepted.
        if (reader.ReadUInt16() == 1)
        {
            LoadArray(reader);
            return;
        }
        throw new Exception("Bad Schema");
    }

    private void DeserializePreSchema3(StarBinaryReader reader, ushort nSchema)
    {
        // Subtracting 256 maps 256 and 257 to cases 0 and 1. Every other schema goes to default,
        // including values below 256, which give a negative int here.
        switch (nSchema - 256)
        {
            default:
                throw new NotSupportedException($"Handling of type IfDataBlobKpTagAtlas/PreSchema3 schema {nSchema} is not supported.");
            case 0:
            case 1:
                {
                    // The base schema is read and checked first in both cases. So schema 256 also
                    // consumes those 4 bytes before it throws just below.
                    ifDataBlobSerialiser.Validate(reader);
                    if (nSchema >= 257)
                    {
                        DeserializeArray(reader);
                    }
                    else
                    {
                        throw new NotImplementedException($"Handling of type IfDataBlobKpTagAtlas/PreSchema3 schema {nSchema} is not implemented.");
                    }
                    // This trailing count must be zero. Any non-zero count throws, so only blobs
                    // with an empty trailing collection pass.
                    uint num = reader.ReadCount();
                    if (num > 0)
                    {
                        throw new NotImplementedException($"Handling of type IfDataBlobKpTagAtlas/PreSchema3 schema {nSchema} size {num} is not implemented.");
                    }
                    break;
                }
        }
    }

    private static void LoadArray(StarBinaryReader reader)
    {
        // A 16-bit element count of zero lets the array pass with only these two bytes read.
        int num = reader.ReadUInt16();
        int num2 = 0;
        while (num2 < num)
        {
            throw new NotImplementedException("Handling of type IfDataBlobKpTagAtlas/LoadArray is not implemented.");
        }
    }
}
