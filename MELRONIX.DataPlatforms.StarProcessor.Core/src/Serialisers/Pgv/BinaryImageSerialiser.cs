/*
 * Reads binary image records in two separate passes from a binary stream. Deserialise reads the
 * descriptive part: the contents kind, the controller ids and four version or id objects, each
 * through an injected serialiser. DeserialiseData reads the memory layout part: byte order,
 * controller address range, a modifiable flag, a counted list of hex blocks and optional image
 * bytes. Both methods begin by consuming a class header through the shared MfcClassReader.
 * DeserialiseHexBlocks checks each block's class name before handing the block to the hex block
 * serialiser.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// The serialiser for the binary image object
/// </summary>
internal class BinaryImageSerialiser : IBinaryImageSerialiser
{
    private const ushort BinaryImageSchema1 = 1;

    private const ushort BinaryImageSchema2 = 2;
    
    private const ushort BinaryImageSchema3 = 3;

    private const string ClassNameHexBlock = "CTHexBlock";

    private readonly IProgramVersionSerialiser programVersionSerialiser;

    private readonly IHexBlockSerialiser hexBlockSerialiser;

    private readonly IControllerCodeIdSerialiser controllerCodeIdSerialiser;
    
    private readonly IDataIdSerialiser dataIdSerialiser;

    public BinaryImageSerialiser(
        IDataIdSerialiser dataIdSerialiser,
        IHexBlockSerialiser hexBlockSerialiser,
        IProgramVersionSerialiser programVersionSerialiser,
        IControllerCodeIdSerialiser controllerCodeIdSerialiser)
    {
        this.dataIdSerialiser = dataIdSerialiser;
        this.hexBlockSerialiser = hexBlockSerialiser;
        this.programVersionSerialiser = programVersionSerialiser;
        this.controllerCodeIdSerialiser = controllerCodeIdSerialiser;
    }
    
    /// <summary>
    /// Deserialises a binary image from the binary data reader given
    /// </summary>
    /// <param name="reader">The reader for the binary data</param>
    /// <param name="classReader">The stateful reader for the binary data</param>
    /// <returns>The binary image</returns>
    public BinaryImage Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var binaryImage = new BinaryImage();

        //Deserialise the header before the actual binary image data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
        
        switch (schema)
        {
            case BinaryImageSchema1:
                throw new NotImplementedException($"Schema {BinaryImageSchema1} is not implemented for type {nameof(BinaryImage)}");
            // Schemas 2 and 3 share this branch. The contents value is read for both, then schema
            // 2 throws NotImplementedException, so only schema 3 returns an image.
            case >= BinaryImageSchema2 and <= BinaryImageSchema3:
                binaryImage.Contents = (ImageContents)reader.ReadUInt32();
                if (schema is BinaryImageSchema2)
                {
                    throw new NotImplementedException($"Schema {BinaryImageSchema2} is not implemented for type {nameof(BinaryImage)}");
                }

                binaryImage.ControllerIds = ReadControllerIds(reader);
                // These four objects are read in this fixed stream order. The data version and the
                // controller data id both use the data id serialiser, which reads its own class
                // header and accepts only schema 1.
                binaryImage.ProgramVersionId = this.programVersionSerialiser.Deserialize(reader, classReader);
                binaryImage.ControllerCodeId = this.controllerCodeIdSerialiser.Deserialize(reader, classReader);
                binaryImage.DataVersionId = this.dataIdSerialiser.Deserialize(reader, classReader);
                binaryImage.ControllerDataId = this.dataIdSerialiser.Deserialize(reader, classReader);
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(BinaryImage)}");
        }
        
        return binaryImage;
    }
    
    /// <summary>
    /// Deserialises the binary image ata from the binary data reader given
    /// it assumes a class has already been defined (eg. by Reference)
    /// </summary>
    /// <param name="reader">The reader for the binary data</param>
    /// <param name="classReader">The stateful reader for the binary data</param>
    /// <returns>The binary image</returns>
    public BinaryImage DeserialiseData(StarBinaryReader reader, MfcClassReader classReader)
    {
        var binaryImage = new BinaryImage();
        
        // Deserialise the header before the actual binary image data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
        
        switch (schema)
        {
            // All three schemas share one layout here, including schemas 1 and 2, which
            // Deserialise refuses.
            case BinaryImageSchema1:
            case BinaryImageSchema2:
            case BinaryImageSchema3:
                binaryImage.ByteOrder = (ByteOrder)reader.ReadUInt32();
                binaryImage.CntlrStartHexAddr = reader.ReadUInt32();
                binaryImage.CntlrEndHexAddr = reader.ReadUInt32();
                binaryImage.Modifiable = reader.ReadByte();
                binaryImage.Blocks = this.DeserialiseHexBlocks(reader, classReader);

                binaryImage.Loaded = reader.ReadBoolean();
                // When the image is not loaded, no length or bytes follow, so ImageLength keeps
                // its default.
                if (binaryImage.Loaded)
                {
                    binaryImage.ImageLength = reader.ReadUInt32();
                    // The byte count is read and that many bytes are consumed, which moves the
                    // reader past the image body; the bytes are not stored on the model.
                    var size = reader.ReadCount();
                    reader.ReadBytes((int)size);
                }
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(BinaryImage)}");
        }

        return binaryImage;
    }

    private HexBlock[] DeserialiseHexBlocks(StarBinaryReader reader, MfcClassReader classReader)
    {
        // The block count from ReadCount sizes the array; a count of zero returns an empty array
        // without reading any objects.
        var numberOfHexBlocks = reader.ReadCount();
        var hexBlocks = new HexBlock[numberOfHexBlocks];

        for (var i = 0u; i < numberOfHexBlocks; i++)
        {
            // ReadObject yields the class tag before the block body. Any class other than
            // CTHexBlock throws, which stops the whole image read.
            var hexBlockHeader = classReader.ReadObject(reader);
            if (hexBlockHeader.ClassName == ClassNameHexBlock)
            {
                hexBlocks[i] = this.hexBlockSerialiser.Deserialise(reader, classReader);
            }
            else
            {
                throw new NotSupportedException(
                    "Class " + hexBlockHeader.ClassName + " is not supported for type HexBlock");
            }
        }

        return hexBlocks;
    }

    private static string[] ReadControllerIds(StarBinaryReader reader)
    {
        // The controller ids are stored as a count followed by that many C strings.
        var stringCount = reader.ReadArrayCount();
        return reader.ReadCStringArray(stringCount);
    }
}
