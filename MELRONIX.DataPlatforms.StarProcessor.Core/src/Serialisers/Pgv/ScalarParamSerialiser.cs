/*
 * Reads a scalar parameter, which is only a class header followed by an edit parameter. Schema 1
 * is the only accepted value.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Scalar Param Serialiser
/// </summary>
/// <seealso cref="IScalarParamSerialiser" />
internal class ScalarParamSerialiser : IScalarParamSerialiser
{
    #region Constants

    private const ushort ScalarParamSchema1 = 1;

    #endregion

    #region Fields

    private readonly IEditParamSerialiser editParamSerialiser;

    #endregion

    public ScalarParamSerialiser(IEditParamSerialiser editParamSerialiser)
    {
        this.editParamSerialiser = editParamSerialiser;
    }

    #region Implementation of IScalarParamSerialiser

    public ScalarParam Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var scalarParam = new ScalarParam();
        var classHeader = classReader.DeserializeClass(reader);

        // Any schema other than 1 throws NotSupportedException before anything after the class
        // header is read.
        switch (classHeader.Schema)
        {
            case ScalarParamSchema1:
                scalarParam.EditParam = editParamSerialiser.Deserialise(reader, classReader);
                break;
            default: throw new NotSupportedException($"Schema {classHeader.Schema} is not supported for type {nameof(ScalarParam)}");
        }

        return scalarParam;
    }

    #endregion
}
