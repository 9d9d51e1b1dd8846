/*
 * Reads the DpTagSm variant of an interface data blob from a binary stream. Deserialise reads an
 * outer 32-bit schema, and only 0x100 goes further. An MFC class header then supplies the inner
 * schema, and DeserializePreSchema4 uses it to decide which fields to read. Inner schemas 258 and
 * 259 are read in full. 256 and 257 read the common fields and then throw, and anything above 259
 * throws before any field is read.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

internal class IfDataBlobDpTagSmSerialiser : IIfDataBlobDpTagSmSerialiser
{
    private const uint IfdatablobdptagsmSchema1 = 0x100;

    private const uint IfdatablobdptagsmSchema2 = 0x101;

    private const uint IfdatablobdptagsmSchema3 = 0x102;

    private const uint IfdatablobdptagsmSchema4 = 0x103;

    private const uint IfdatablobdptagsmSchemaLatest = 0x103;

    private const uint IfdatablobSchema1 = 0x100;

    public IfDataBlobDpTagSm Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        IfDataBlobDpTagSm result = new IfDataBlobDpTagSm();
        // This is the outer schema. 0x103 throws NotImplementedException and every other value
        // except 0x100 throws NotSupportedException, so only 0x100 reaches the class read.
        uint num = reader.ReadUInt32();
        switch (num)
        {
            case 0x103u:
                throw new NotImplementedException($"Handling of type {"IfDataBlobDpTagSm"} schema {259u} is not implemented.");
            default:
                throw new NotSupportedException($"Handling of type {"IfDataBlobDpTagSm"} schema {num} is not supported.");
            case 0x100u:
                // The inner schema from the class header replaces the outer value in num. The
                // inner value is what the result's Schema records.
                num = mfcClassReader.DeserializeClass(reader).Schema;
                result = DeserializePreSchema4(reader, num);
                break;
        }
        return result;
    }

    private static IfDataBlobDpTagSm DeserializePreSchema4(StarBinaryReader reader, uint nSchema)
    {
        IfDataBlobDpTagSm ifDataBlobDpTagSm = new IfDataBlobDpTagSm();
        ifDataBlobDpTagSm.Schema = nSchema;
        // This check comes before any read, so an over-range schema leaves the stream right after
        // the class header.
        if (nSchema > 259)
        {
            throw new Exception("Bad schema");
        }
        // These fields are shared by every inner schema from 256 up and are read in this order:
        // ByteOrder (4 bytes), ConfigBlock (1), BlockType (4), Offset (4), 13 bytes in all. Below
        // 256 nothing is read, and the model returns with only Schema set.
        if (nSchema >= 256)
        {
            ifDataBlobDpTagSm.ByteOrder = (ByteOrder)reader.ReadUInt32();
            ifDataBlobDpTagSm.ConfigBlock = reader.ReadByte();
            ifDataBlobDpTagSm.BlockType = (AtlasBlockType)reader.ReadUInt32();
            ifDataBlobDpTagSm.Offset = reader.ReadUInt32();
        }
        if (nSchema == 256)
        {
            throw new NotImplementedException($"Handling of type {"IfDataBlobDpTagSm"} schema {256u} is not implemented.");
        }
        if (nSchema == 257)
        {
            throw new NotImplementedException($"Handling of type {"IfDataBlobDpTagSm"} schema {257u} is not implemented.");
        }
        // Schemas 258 and 259 add a 16-bit count followed by that many C strings for CtrlrIds. For
        // example, a count of 2 reads two strings.
        if (nSchema >= 258)
        {
            ushort len = reader.ReadUInt16();
            ifDataBlobDpTagSm.CtrlrIds = reader.ReadCStringArray(len);
        }
        return ifDataBlobDpTagSm;
    }
}
