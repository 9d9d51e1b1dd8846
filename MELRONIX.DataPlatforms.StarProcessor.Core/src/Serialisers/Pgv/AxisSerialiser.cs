/*
 * Reads a standard axis record and the axis definition nested inside it. DeserialiseStdAxis
 * consumes the class header through the shared MfcClassReader. DeserialiseAxis then reads a raw
 * 32-bit schema straight from the stream, with no class header, followed by the edit parameter and
 * the axis limits and options. Only StdAxis schema 0x101 combined with Axis schema 0x100 yields a
 * result. The other recognised schema values throw NotImplementedException, and unknown ones throw
 * NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Handles serialisation for Axis serialisable data
/// </summary>
internal class AxisSerialiser : IAxisSerialiser
{
    /// <summary>
    /// Axis schemas are uint because DeserialiseAxis reads its schema with ReadUInt32, while the
    /// StdAxis schemas below are compared with the header's schema.
    /// </summary>
    private const uint AxisSchema1 = 1;
    
    private const uint AxisSchema2 = 0x100;

    private const ushort StdAxisSchema1 = 1;

    private const ushort StdAxisSchema2 = 0x100;

    private const ushort StdAxisSchema3 = 0x101;

    private readonly IEditParamSerialiser editParamSerialiser;

    private readonly IIdObjectSerialiser idObjectSerialiser;

    public AxisSerialiser(IEditParamSerialiser editParamSerialiser, IIdObjectSerialiser idObjectSerialiser)
    {
        this.editParamSerialiser = editParamSerialiser;
        this.idObjectSerialiser = idObjectSerialiser;
    }
    
    public StdAxis DeserialiseStdAxis(StarBinaryReader reader, MfcClassReader classReader)
    {
        var stdAxis = new StdAxis();

        // Deserialise the header before the actual standard axis data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
        
        switch (schema)
        {
            case StdAxisSchema1:
            case StdAxisSchema2:
            case StdAxisSchema3:
                // The nested axis is read before the schema check below. For StdAxis schemas 1 and
                // 0x100 the stream has therefore already moved past the axis when the exception is
                // thrown.
                stdAxis.Axis = this.DeserialiseAxis(reader, classReader);
                if (schema is StdAxisSchema1 or StdAxisSchema2)
                {
                    throw new NotImplementedException(
                        $"Schema {schema} is not implemented for type {nameof(StdAxis)}");
                }
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(StdAxis)}");
        }

        return stdAxis;
    }

    private Axis DeserialiseAxis(StarBinaryReader reader, MfcClassReader classReader)
    {
        var axis = new Axis();
        
        // Deserialise the axis start- between the standard params and axis param data
        var schema = reader.ReadUInt32();
        
        switch (schema)
        {
            case AxisSchema1:
                throw new NotImplementedException($"Schema {AxisSchema1} is not implemented for type {nameof(Axis)}");
            case AxisSchema2:
                axis.EditParam = this.editParamSerialiser.Deserialise(reader, classReader);
                axis.MaxAxisPts = reader.ReadUInt16();
                axis.MaxGrad = reader.ReadDouble();
                axis.CommonAxis = reader.ReadBool();
                axis.Monotony = (Monotony)reader.ReadUInt32();
                axis.DepositType = (DepositType)reader.ReadUInt32();
                // This is set to true without reading from the stream, because this layout always
                // carries the X or Y choice read on the next line.
                axis.AxisSpecifiedAsXOrY = true;
                axis.SetXOrYAxis = (SetXOrYAxis)reader.ReadUInt32();
                axis.MaxAxisPtsOther = reader.ReadUInt16();
                axis.InputQuantityHolder = this.idObjectSerialiser.Deserialise(reader);
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(Axis)}");
        }

        return axis;
    }
}
