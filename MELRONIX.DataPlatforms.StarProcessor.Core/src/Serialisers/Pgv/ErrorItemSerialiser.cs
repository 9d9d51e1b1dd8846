/*
 * Reads one error item behind a class header of schema 1: three id objects, then name and
 * description strings and a single-byte bit number, in that exact stream order.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of ErrorItems
/// </summary>
internal class ErrorItemSerialiser : IErrorItemSerialiser
{
    private const ushort ErrorItemSchema1 = 0x0001;

    private readonly IIdObjectSerialiser idObjectSerialiser;

    public ErrorItemSerialiser(IIdObjectSerialiser idObjectSerialiser) =>
        this.idObjectSerialiser = idObjectSerialiser;

    public ErrorItem Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var errorItem = new ErrorItem();

        // version
        var mfcClass = classReader.DeserializeClass(reader);
        var schema = mfcClass.Schema;
        if (schema == ErrorItemSchema1)
        {
            errorItem.IdObject = idObjectSerialiser.Deserialise(reader);
            // Both parameter holders follow the item's own id object directly and use the same
            // id-object layout.
            errorItem.CurErrParamHolder = idObjectSerialiser.Deserialise(reader);
            errorItem.LogErrParamHolder = idObjectSerialiser.Deserialise(reader);
            errorItem.Name = reader.ReadCString();
            errorItem.Description = reader.ReadCString();
            errorItem.BitNumber = reader.ReadByte();
        }
        else
        {
            throw new NotSupportedException(
                $"Schema {schema} is not supported for type {nameof(ErrorItem)}");
        }

        return errorItem;
    }
}
