/*
 * Reads an InputParam, which is an EcuParam followed by input-specific fields. The EcuParam part
 * comes first through its own serialiser. Then a 32-bit schema, which must be 1, precedes the
 * type, the name, the raw units and three IdObjects.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal class InputParamSerialiser : IInputParamSerialiser
{
    private readonly IEcuParamSerialiser ecuParamSerialiser;

    private readonly IIdObjectSerialiser idObjectSerialiser;

    private const ushort INPUTPARAM_SCHEMA_1 = 1;

    private const ushort INPUTPARAM_SCHEMA_LATEST = 1;

    public InputParamSerialiser(IEcuParamSerialiser ecuParamSerialiser, IIdObjectSerialiser idObjectSerialiser)
    {
        this.ecuParamSerialiser = ecuParamSerialiser;
        this.idObjectSerialiser = idObjectSerialiser;
    }

    public InputParam Deserialize(StarBinaryReader reader, MfcClassReader classReader)
    {
        var inputParam = new InputParam();
        // The EcuParam comes before the InputParam schema, so a failure inside it throws before
        // the schema is checked.
        inputParam.EcuParam = ecuParamSerialiser.Deserialize(reader, classReader);
        var schema = reader.ReadUInt32();
        if (schema == INPUTPARAM_SCHEMA_1)
        {
            inputParam.Type = (InputType)reader.ReadUInt16();
            inputParam.Name = reader.ReadCString();
            inputParam.RawUnits = reader.ReadCString();
            // The three IdObjects are read in fixed stream order: raw, reference, then sample.
            inputParam.RawParam = idObjectSerialiser.Deserialise(reader);
            inputParam.ReferenceParam = idObjectSerialiser.Deserialise(reader);
            inputParam.SampleParam = idObjectSerialiser.Deserialise(reader);
        }
        else
        {
            throw new NotSupportedException($"Handling of type {"InputParam"} schema {schema} is not supported.");
        }

        return inputParam;
    }
}
