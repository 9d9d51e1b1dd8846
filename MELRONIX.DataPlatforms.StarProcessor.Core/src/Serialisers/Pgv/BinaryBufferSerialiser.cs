using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// The serialiser for the binary buffer object
/// </summary>
internal class BinaryBufferSerialiser : IBinaryBufferSerialiser
{
    private const ushort BinaryBufferSchema1 = 1;
    
    private const ushort BinaryBufferSchema2 = 2;

    private const string ClassNamePgvBinaryImage = "CTBinaryImage";

    private readonly IBinaryImageSerialiser binaryImageSerialiser;
    
    public BinaryBufferSerialiser(IBinaryImageSerialiser binaryImageSerialiser)
    {
        this.binaryImageSerialiser = binaryImageSerialiser;
    }
    
    /// <summary>
    /// Deserialises a binary buffer from the binary data reader given
    /// </summary>
    /// <param name="reader">The reader for the binary data</param>
    /// <param name="classReader">The stateful reader for the binary data</param>
    /// <returns>The binary buffer</returns>
    public BinaryBuffer Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var binaryBuffer = new BinaryBuffer();
        
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
        
        binaryBuffer.Schema = schema;

        switch (schema)
        {
            case BinaryBufferSchema1:
            case BinaryBufferSchema2:
                // The reference controller string exists only from schema 2 on; schema 1 goes
                // straight to the image list.
                if (schema >= BinaryBufferSchema2)
                {
                    binaryBuffer.ReferenceController = reader.ReadCString();
                }

                binaryBuffer.BinaryImages = this.ReadBinaryImages(reader, classReader);

                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(BinaryBuffer)}");
        }

        return binaryBuffer;
    }

    /// <summary>
    /// Deserialises the binary image ata from the binary data reader given
    /// it assumes a class has already been defined (eg. by Reference)
    /// </summary>
    /// <param name="reader">The reader for the binary data</param>
    /// <param name="classReader">The stateful reader for the binary data</param>
    /// <param name="imageCount">The number of binary images to read</param>
    /// <returns>The binary image array</returns>
    public BinaryImage[] DeserialiseData(StarBinaryReader reader, MfcClassReader classReader, int imageCount)
    {
        var binaryImages = new BinaryImage[imageCount];

        // The header is subsequent to the image count, but is included in the deposit storage
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;

        switch (schema)
        {
            case BinaryBufferSchema1:
            case BinaryBufferSchema2:
                // Every image shares this one header, so each element is read as data only,
                // without its own class tag.
                for (var index = 0; index < imageCount; index++)
                {
                    binaryImages[index] = this.binaryImageSerialiser.DeserialiseData(reader, classReader);
                }

                break;
            default:
                throw new NotSupportedException($"Schema {header.Schema} is not supported for type {nameof(BinaryImage)}");
        }

        return binaryImages;
    }

    private BinaryImage[] ReadBinaryImages(StarBinaryReader reader, MfcClassReader classReader)
    {
        var numberOfBinaryImages = reader.ReadCount();
        var binaryImages = new BinaryImage[numberOfBinaryImages];

        for (var i = 0u; i < numberOfBinaryImages; i++)
        {
            // Each list entry carries its own class tag, and anything other than a binary image
            // aborts the whole read.
            var binaryImageHeader = classReader.ReadObject(reader);
            if (binaryImageHeader.ClassName == ClassNamePgvBinaryImage)
            {
                binaryImages[i] = this.binaryImageSerialiser.Deserialise(reader, classReader);
            }
            else
            {
                throw new NotSupportedException(
                    "Class " + binaryImageHeader.ClassName + " is not supported for type BinaryImage");
            }
        }

        return binaryImages;
    }
}
