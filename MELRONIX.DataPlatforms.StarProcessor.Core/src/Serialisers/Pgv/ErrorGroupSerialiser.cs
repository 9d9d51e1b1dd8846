/*
 * Reads an error group behind an MFC class header of schema 1: an id object, then a name-keyed map
 * of error items. Each map entry is a name string, an object header that must name CTErrorItem,
 * and the item body read by the injected error-item serialiser. Any other schema or entry class
 * throws NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of ErrorGroups
/// </summary>
internal class ErrorGroupSerialiser : IErrorGroupSerialiser
{
    private const ushort ErrorGroupSchema1 = 0x0001;

    private readonly IErrorItemSerialiser errorItemSerialiser;
    private readonly IIdObjectSerialiser idObjectSerialiser;

    public ErrorGroupSerialiser(IIdObjectSerialiser idObjectSerialiser, IErrorItemSerialiser errorItemSerialiser)
    {
        this.idObjectSerialiser = idObjectSerialiser;
        this.errorItemSerialiser = errorItemSerialiser;
    }

    public ErrorGroup Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var errorGroup = new ErrorGroup();

        // version
        var mfcClass = classReader.DeserializeClass(reader);
        var schema = mfcClass.Schema;
        if (schema == ErrorGroupSchema1)
        {
            errorGroup.IdObject = idObjectSerialiser.Deserialise(reader);

            //	Map of ErrorItems
            errorGroup.ErrorItems = MapByItem(reader, classReader);
        }
        else
        {
            throw new NotSupportedException(
                $"Schema {schema} is not supported for type {nameof(ErrorGroup)}");
        }

        return errorGroup;
    }

    private List<ErrorItem> MapByItem(StarBinaryReader reader, MfcClassReader classReader)
    {
        var errorItems = new List<ErrorItem>();

        // The map count is a 16-bit value read directly, unlike the ReadCount tables in
        // EcuParameterDescriptionSerialiser, so a map holds at most 65535 entries.
        var mapCount = reader.ReadUInt16();

        for (var i = 0; i < mapCount; ++i)
        {
            // Name
            var name = reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == "CTErrorItem")
            {
                var errorItem = errorItemSerialiser.Deserialise(reader, classReader);
                // The map key goes into OriginalName because the item body carries its own Name,
                // read by the item serialiser.
                errorItem.OriginalName = name;
                errorItems.Add(errorItem);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type ErrorItem");
            }
        }

        return errorItems;
    }
}
