using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// The serialiser for the data id object
/// </summary>
internal class DataIdSerialiser : IDataIdSerialiser
{
    private const ushort DataIdSchema1 = 1;

    /// <summary>
    /// Deserialises a data id from the binary data reader given
    /// </summary>
    /// <param name="reader">The reader for the binary data</param>
    /// <param name="classReader">The stateful reader for the binary data</param>
    /// <returns>The data id</returns>
    public DataId Deserialize(StarBinaryReader reader, MfcClassReader classReader)
    {
        var dataId = new DataId();

        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
        
        // Only schema 1 has a known layout, three 16-bit values; any other schema throws.
        if (schema == DataIdSchema1)
        {
            dataId.StampHigh = reader.ReadUInt16();
            dataId.StampLow = reader.ReadUInt16();
            dataId.Mark = reader.ReadUInt16();
        }
        else
        {
            throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(DataId)}");
        }

        return dataId;
    }
}
