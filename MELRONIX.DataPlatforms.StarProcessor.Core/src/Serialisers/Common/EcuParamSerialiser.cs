/*
 * Reads an EcuParam from its class header. Only schema 3 is accepted, and the body is handed to
 * the MeasParam serialiser as a non-virtual parameter.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal class EcuParamSerialiser : IEcuParamSerialiser
{
    private const ushort EcuParamSchema3 = 3;

    private readonly IMeasParamSerialiser measParamSerialiser;

    public EcuParamSerialiser(IMeasParamSerialiser measParamSerialiser)
    {
        this.measParamSerialiser = measParamSerialiser;
    }

    public EcuParam Deserialize(StarBinaryReader reader, MfcClassReader classReader)
    {
        var ecuParam = new EcuParam();
        var classInfo = classReader.DeserializeClass(reader);
        var schema = classInfo.Schema;
        
        ecuParam.Schema = schema;

        if (schema == EcuParamSchema3)
        {
            // Passing false as isVirtParam makes MeasParamSerialiser tell the param serialiser
            // that this is a non-virtual parameter.
            ecuParam.MeasParam = measParamSerialiser.Deserialize(reader, classReader, false);
        }
        else
        {
            throw new NotSupportedException($"Handling of type {"EcuParam"} class {classInfo.ClassName} is not supported.");
        }

        return ecuParam;
    }
}
