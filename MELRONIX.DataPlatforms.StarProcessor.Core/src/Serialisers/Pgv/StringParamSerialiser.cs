/*
 * Reads a string parameter, which is an edit parameter followed by a 16-bit Size field. Schema 1
 * is the only accepted value, and any other value throws.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// String Param Serialiser
/// </summary>
/// <seealso cref="IStringParamSerialiser" />
internal class StringParamSerialiser : IStringParamSerialiser
{
    #region Constants

    private const ushort StringParamSchema1 = 1;

    #endregion

    #region Fields

    private readonly IEditParamSerialiser editParamSerialiser;

    #endregion

    public StringParamSerialiser(IEditParamSerialiser editParamSerialiser)
    {
        this.editParamSerialiser = editParamSerialiser;
    }

    #region Implementation of IStringParamSerialiser

    /// <summary>
    /// String Param Deserialiser
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="classReader"></param>
    /// <exception cref="System.Exception">Bad Schema</exception>
    public StringParam Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var stringParam = new StringParam();
        var classHeader = classReader.DeserializeClass(reader);

        // Order matters: the edit parameter is read first, and Size is the UInt16 that follows it.
        if (classHeader.Schema == StringParamSchema1)
        {
            stringParam.EditParam = editParamSerialiser.Deserialise(reader, classReader);
            stringParam.Size      = reader.ReadUInt16();
        }
        else
        {
            // This throws a plain Exception rather than NotSupportedException, so callers that
            // catch only NotSupportedException will not catch it.
            throw new Exception("Bad Schema");
        }

        return stringParam;
    }

    #endregion
}
