/*
 * Reads a hex block behind a class header of schema 1: the controller start address, the length
 * and the buffer start address as 32-bit values, then an optional IfData blob. The blob is read
 * only to move the reader past it; its result is not kept on the HexBlock.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of HexBlockSerialisers
/// </summary>
internal class HexBlockSerialiser : IHexBlockSerialiser
{
    private const ushort HexBlockSchema1 = 0x0001;

    private readonly IIfDataBlobSerialiser ifDataBlobSerialiser;
    public HexBlockSerialiser(IIfDataBlobSerialiser ifDataBlobSerialiser) =>
        this.ifDataBlobSerialiser = ifDataBlobSerialiser;

    public HexBlock Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var hexBlock = new HexBlock();

        // version
        var mfcClass = classReader.DeserializeClass(reader);
        var schema = mfcClass.Schema;
        if (schema == HexBlockSchema1)
        {
            hexBlock.BlockStartCntlrAddr = reader.ReadUInt32();
            hexBlock.Length = reader.ReadUInt32();
            hexBlock.BlockStartBufAddr = reader.ReadUInt32();

            // if data
            ifDataBlobSerialiser.OptionalDeserialise(reader, classReader);
        }
        else
        {
            throw new NotSupportedException(
                $"Schema {schema} is not supported for type {nameof(HexBlock)}");
        }

        return hexBlock;
    }
}
