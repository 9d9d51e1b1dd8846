using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Reads ID objects that carry their own MFC class headers, so no shared class reader is passed in.
/// </summary>
internal interface IIdObjectSerialiser
{
    /// <summary>
    /// Deserialise an ID object from a byte array.
    /// The first 3 bytes of a byte array are the object's mfc class name's byte length.
    /// The next X bytes are the object's mfc class name itself which is used to set the schema.
    /// The next byte is the object's mfc version.
    /// The next Y bytes are the remaining serialised data which can be deserialised according to
    /// the prescribed MFC/serialisation methods.
    /// </summary>
    IdObject Deserialise(StarBinaryReader reader);

    /// <summary>
    /// Deserialise a list of ID objects from a byte array.
    /// The first 3 bytes of a byte array are the list's mfc class name byte length.
    /// The next X bytes are the list's mfc class name itself which is just "CArray".
    /// The next 4 bytes are the number of items in the list.
    /// The next 3 bytes are the ID object's mfc class name byte length.
    /// The next Y bytes are the ID object's mfc class name itself which is used to set the schema.
    /// The next byte is the ID object's mfc version.
    /// The next Z bytes are the remaining serialised data which can be deserialised according to
    /// the prescribed MFC/serialisation methods.
    /// The last 3 bytes are the null class name "FFFF".
    /// </summary>
    List<IdObject> DeserialiseList(StarBinaryReader reader);
}
