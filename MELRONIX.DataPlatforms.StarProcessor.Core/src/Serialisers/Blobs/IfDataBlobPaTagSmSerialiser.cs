/*
 * Reads a PaTagSm blob, whose only value is a 32-bit flags word. The outer 32-bit schema must be
 * 0x100: 257 throws as not implemented and anything else as not supported. The MFC class header
 * then gives an inner schema that must equal 256 for the flags to be read.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

internal class IfDataBlobPaTagSmSerialiser : IIfDataBlobPaTagSmSerialiser
{
    private const uint IfdatablobpatagsmSchema1 = 0x100u;

    private const uint IfdatablobpatagsmSchema2 = 257u;

    public IfDataBlobPaTagSm Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        IfDataBlobPaTagSm result = new IfDataBlobPaTagSm();
        uint num = reader.ReadUInt32();
        // Schema records the outer value. The inner class schema read later only selects the
        // layout.
        result.Schema = num;
        switch (num)
        {
            case 257u:
                throw new NotImplementedException($"Handling of type {"IfDataBlobPaTagSm"} schema {257u} is not implemented.");
            default:
                throw new NotSupportedException($"Handling of type  {"IfDataBlobPaTagSm"} schema {num} is not supported.");
            case 0x100u:
                num = mfcClassReader.DeserializeClass(reader).Schema;
                result.Flags = DeserializePreSchema2(reader, num);
                break;
        }
        return result;
    }

    /// <summary>
    /// Returns the flags word for inner schema 256. Any other inner schema throws after the class
    /// header has been consumed.
    /// </summary>
    private static uint DeserializePreSchema2(StarBinaryReader reader, uint nSchema)
    {
        if (nSchema == 256)
        {
            return reader.ReadUInt32();
        }
        throw new Exception("Bad Schema");
    }
}
