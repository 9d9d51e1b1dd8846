/*
 * Reads an IfDataBlobTpTagSm from a binary stream. A 32-bit schema word comes first, and only
 * schema 0x100 goes on: it reads an embedded class through the MFC class reader and uses that
 * class's schema to pick the layout of the controller info array. Only the nested schema 0x101 is
 * decoded, as a count followed by five 32-bit fields per entry. Every other schema at either level
 * throws.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

internal class IfDataBlobTpTagSmSerialiser : IIfDataBlobTpTagSmSerialiser
{
    /// <summary>
    /// IfdatablobSchema1 and IfdatablobtptagsmSchema1 are both 0x100 but are tested at different
    /// levels: the first against the outer blob schema, the second against the nested class schema.
    /// </summary>
    private const ushort IfdatablobSchema1 = 0x100;
    private const ushort IfdatablobtptagsmSchema1 = 0x100;
    private const ushort IfdatablobtptagsmSchema2 = 0x101;
    private const ushort IfdatablobtptagsmSchema3 = 0x102;


    public IfDataBlobTpTagSm Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        IfDataBlobTpTagSm blob = new IfDataBlobTpTagSm();

        uint schema = reader.ReadUInt32();
        blob.Schema = schema;

        // 0x100 continues, 0x102 throws NotImplementedException, and anything else throws
        // NotSupportedException, so an outer 0x101 lands in default.
        switch (schema)
        {
            case IfdatablobSchema1:
                // This read has to follow the schema word directly, because it pulls the embedded
                // class from the same reader before the controller list.
                ushort versionBlobBase = mfcClassReader.DeserializeClass(reader).Schema;
                // The ushort schema widens to uint for the nested switch.
                blob.CtrlrInfos = DeserialisePreSchema3(reader, versionBlobBase);
                break;
            case IfdatablobtptagsmSchema3:
                throw new NotImplementedException($"Handling of type {nameof(IfDataBlobTpTagSm)} schema {schema} is not implemented.");
            default:
                throw new NotSupportedException($"Handling of type {nameof(IfDataBlobTpTagSm)} schema {schema} is not supported.");
        }

        return blob;
    }


    private static STTpCtrlrInfo[] DeserialisePreSchema3(StarBinaryReader reader, uint schema)
    {
        switch (schema)
        {
            case IfdatablobtptagsmSchema1:
                throw new NotImplementedException($"Handling of type {nameof(STTpCtrlrInfo)} schema {IfdatablobtptagsmSchema1} is not implemented.");
            case IfdatablobtptagsmSchema2:

                // The count gives the number of entries that follow, each one five uint reads,
                // e.g. a count of 3 means 15 reads.
                uint count = reader.ReadCount();
                List<STTpCtrlrInfo> infos = new List<STTpCtrlrInfo>();

                for (uint i = 0; i < count; i++)
                {
                    // Fields are read in initializer order, which is their stream order: RowId,
                    // ByteOrder, RowMsgType, Offset, Length. ByteOrder and RowMsgType are plain
                    // casts, so a number with no named enum member passes through as that raw
                    // value.
                    infos.Add(new STTpCtrlrInfo
                    {
                        RowId = reader.ReadUInt32(),
                        ByteOrder = (ByteOrder)reader.ReadUInt32(),
                        RowMsgType = (RowMsgType)reader.ReadUInt32(),
                        Offset = reader.ReadUInt32(),
                        Length = reader.ReadUInt32()
                    });
                }

                return infos.ToArray();
            default:
                throw new NotSupportedException($"Handling of type {nameof(STTpCtrlrInfo)} schema {schema} is not supported.");
        }
    }
}
