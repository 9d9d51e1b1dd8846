/*
 * Reads one-axis and two-axis map parameter records from a binary stream. Each method first
 * consumes the class header through the shared MfcClassReader and switches on its schema. It then
 * reads the embedded edit parameter through the injected edit parameter serialiser, followed by
 * the map's break thresholds and the holders read by the id object serialiser. The reader moves
 * forward with each call, so the fields must be read in exactly the order shown.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Handles serialisation for AxisMapParam serialisable data
/// </summary>
internal class AxisMapParamSerialiser : IAxisMapParamSerialiser
{
    private const ushort OneAxisMapParamSchema1 = 1;
    private const ushort OneAxisMapParamSchema2 = 2;

    /// <summary>
    /// Two-axis maps number their schemas apart from one-axis maps, so both schema-1 constants
    /// being 1 refers to different layouts.
    /// </summary>
    private const ushort T2AXISMAPPARAM_SCHEMA_1 = 1;

    private readonly IEditParamSerialiser editParamSerialiser;

    private readonly IIdObjectSerialiser idObjectSerialiser;

    public AxisMapParamSerialiser(IEditParamSerialiser editParamSerialiser, IIdObjectSerialiser idObjectSerialiser)
    {
        this.editParamSerialiser = editParamSerialiser;
        this.idObjectSerialiser = idObjectSerialiser;
    }

    public OneAxisMapParam DeserialiseOneAxisMapParam(StarBinaryReader reader, MfcClassReader classReader)
    {
        var oneAxisMapParam = new OneAxisMapParam();

        // Deserialise the header before the actual one axis map param data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
  
        switch (schema)
        {
            case OneAxisMapParamSchema1:
                // Schema 1 is recognised but has no reader, so it throws NotImplementedException
                // rather than the NotSupportedException used for unknown schemas.
                throw new NotImplementedException(
                    $"Schema {OneAxisMapParamSchema1} is not implemented for type {nameof(OneAxisMapParam)}");
            case OneAxisMapParamSchema2:
                oneAxisMapParam.EditParam = this.editParamSerialiser.Deserialise(reader, classReader);
                // A one-axis map has only the X break threshold; the two-axis layout adds a Y
                // threshold straight after it.
                oneAxisMapParam.XBreakThreshold = reader.ReadDouble();
                oneAxisMapParam.XAxisHolder = this.idObjectSerialiser.Deserialise(reader);
                oneAxisMapParam.InputQuantityHolder = this.idObjectSerialiser.Deserialise(reader);
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not implemented for type {nameof(OneAxisMapParam)}");
        }

        return oneAxisMapParam;
    }

    public TwoAxisMapParam DeserialiseTwoAxisMapParam(StarBinaryReader reader, MfcClassReader classReader)
    {
        var twoAxisMapParam = new TwoAxisMapParam();

        // Deserialise the header before the actual two axis map param data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;

        switch (schema)
        {
            case T2AXISMAPPARAM_SCHEMA_1:
                twoAxisMapParam.EditParam = this.editParamSerialiser.Deserialise(reader, classReader);
                twoAxisMapParam.XBreakThreshold = reader.ReadDouble();
                twoAxisMapParam.YBreakThreshold = reader.ReadDouble();
                // Both thresholds come before both holders in the stream, so the X and Y values
                // are not interleaved.
                twoAxisMapParam.XAxisHolder = this.idObjectSerialiser.Deserialise(reader);
                twoAxisMapParam.YAxisHolder = this.idObjectSerialiser.Deserialise(reader);
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not implemented for type {nameof(TwoAxisMapParam)}");
        }

        return twoAxisMapParam;
    }
}
