/*
 * Reads a KpTagSm blob. The base blob schema is checked first, then the MFC class schema must be
 * 259 or 260, and after that a 16-bit option word decides which optional fields follow.
 * DeserialiseOptions treats those fields as a region with a size prefix. It then checks that
 * SerialiseOption consumed exactly that many bytes, so if the flags and the recorded size disagree
 * the read fails instead of leaving the reader misaligned.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

internal class IfDataBlobKpTagSmSerialiser : IIfDataBlobKpTagSmSerialiser
{
    private const ushort IfdatablobkptagsmSchema4 = 259;

    private const ushort IfdatablobkptagsmSchema5 = 260;

    /// <summary>
    /// These values match the bit tests in SerialiseOption: 1 is heartbeat telemetry, 2 is the
    /// 16-bit ident and 4 is 32-bit addressing.
    /// </summary>
    private const ushort Option16BitIdent = 2;

    private const ushort Option32BitAddressing = 4;

    private const ushort OptionAtlasHeartbeatTelemetry = 1;

    private const ushort OptionUserFlags = 0;

    private readonly IIfDataBlobSerialiser ifDataBlobSerialiser;

    public IfDataBlobKpTagSmSerialiser(IIfDataBlobSerialiser ifDataBlobSerialiser)
    {
        this.ifDataBlobSerialiser = ifDataBlobSerialiser;
    }

    public IfDataBlobKpTagSm Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        // The base schema comes before the class header in the stream, so this call must come
        // before DeserializeClass.
        ifDataBlobSerialiser.Validate(reader);
        IfDataBlobKpTagSm result;
        ushort schema = mfcClassReader.DeserializeClass(reader).Schema;
        switch (schema)
        {
            case IfdatablobkptagsmSchema4:
            case IfdatablobkptagsmSchema5:
                result = DeserialiseOptions(reader);
                break;
            default:
                throw new NotImplementedException($"Handling of type {"IfDataBlobKpTagSm"} schema {schema} is not implemented.");
        }
        return result;
    }

    private static IfDataBlobKpTagSm DeserialiseOptions(StarBinaryReader reader)
    {
        IfDataBlobKpTagSm result = new IfDataBlobKpTagSm();
        // Mask 7 covers bits 1, 2 and 4. If none of them is set, no size field is read and an
        // empty model is returned.
        ushort optionMask = 7;
        ushort optionFlags = reader.ReadUInt16();
        if ((optionFlags & optionMask) > 0)
        {
            uint optionSize = reader.ReadOptionsSize();
            // A size of zero skips option parsing and returns the empty model, even when flag bits
            // are set.
            if (optionSize > 0)
            {
                // For example, position 100 with size 9 gives an end of 109. After the fields for
                // the set bits, the reader must land exactly there or this method throws.
                long optionEndPosition = reader.Position + optionSize;
                result = SerialiseOption(reader, optionFlags);
                if (reader.Position != optionEndPosition)
                {
                    throw new Exception("Not all Options read!");
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Fields are read in a fixed bit order, 1 then 2 then 4, each only when its bit is set. Bit 1
    /// adds three single bytes, bit 2 a 16-bit low ident word, and bit 4 a 16-bit high ident word
    /// plus a controller byte.
    /// </summary>
    private static IfDataBlobKpTagSm SerialiseOption(StarBinaryReader reader, uint optionFlag)
    {
        IfDataBlobKpTagSm ifDataBlobKpTagSm = new IfDataBlobKpTagSm();
        if ((optionFlag & 1) == 1)
        {
            ifDataBlobKpTagSm.HeartbeatTelemBlockType = (AtlasBlockType)reader.ReadByte();
            ifDataBlobKpTagSm.HeartbeatTelemBlockID = reader.ReadByte();
            ifDataBlobKpTagSm.HeartbeatTelemBlockOffset = reader.ReadByte();
        }
        if ((optionFlag & 2) == 2)
        {
            ifDataBlobKpTagSm.IdentLOWORD = reader.ReadUInt16();
        }
        if ((optionFlag & 4) == 4)
        {
            ifDataBlobKpTagSm.IdentHIWORD = reader.ReadUInt16();
            ifDataBlobKpTagSm.ControllerId = reader.ReadByte();
        }
        if ((optionFlag & 0) == 0)
        {
            ifDataBlobKpTagSm.Flags = reader.ReadUInt32();
        }
        return ifDataBlobKpTagSm;
    }
}
