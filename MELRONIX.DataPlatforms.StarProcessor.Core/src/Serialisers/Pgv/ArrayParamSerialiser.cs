/*
 * Reads an ArrayParam record from a binary stream. It first consumes the class header through the
 * shared MfcClassReader, and the header's schema chooses the layout. It then reads the embedded
 * edit parameter through the injected serialiser, followed by the array's own fields. Only schema
 * 1 is understood; any other schema throws NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Handles serialisation for ArrayParam serialisable data
/// </summary>
internal class ArrayParamSerialiser : IArrayParamSerialiser
{
    private const ushort ArrayParamSchema1 = 1;

    private readonly IEditParamSerialiser editParamSerialiser;

    public ArrayParamSerialiser(IEditParamSerialiser editParamSerialiser)
    {
        this.editParamSerialiser = editParamSerialiser;
    }
    
    public ArrayParam Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var arrayParam = new ArrayParam();

        // Deserialise the header before the actual array param data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;

        switch (schema)
        {
            case ArrayParamSchema1:
                // The edit parameter must be read first because the size, rows, columns, start and
                // index unit fields follow it directly in the stream; reading them earlier would
                // misalign every later value.
                arrayParam.EditParam = this.editParamSerialiser.Deserialise(reader, classReader);
                arrayParam.Size = reader.ReadUInt16();
                arrayParam.Rows = reader.ReadUInt16();
                arrayParam.Columns = reader.ReadUInt16();
                arrayParam.Start = reader.ReadUInt16();
                arrayParam.IndexUnits = reader.ReadCString();
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(ArrayParam)}");
        }

        return arrayParam;
    }
}
