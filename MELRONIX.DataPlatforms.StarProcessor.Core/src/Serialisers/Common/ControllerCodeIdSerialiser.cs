/*
 * Reads controller code ids, each a fixed group of five 16-bit values, and maps of them keyed by
 * controller name. DeserializeAll skips the map's own class header, then DeserializeControllerIds
 * reads a count and, for each entry, a name, an object marker whose class name must match, and a
 * code id through Deserialize. Each level checks a class name or schema and throws
 * NotSupportedException on a mismatch.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

/// <summary>
/// Controller Code Id Serialiser
/// </summary>
/// <seealso cref="IControllerCodeIdSerialiser" />
internal class ControllerCodeIdSerialiser : IControllerCodeIdSerialiser
{
    #region Constants

    private const string ClassNameControllerCodeId = "CTControllerCodeID";
    private const ushort ControllercodeidSchema1    = 1;

    #endregion

    #region Implementation of IControllerCodeIdSerialiser

    /// <summary>
    /// Only schema 1 is decoded. It consists of five consecutive UInt16 values read in the order
    /// YearMonth, DayHour, MinSec, RevisionHigh and RevisionLow.
    /// </summary>
    public ControllerCodeId Deserialize(StarBinaryReader reader, MfcClassReader classReader)
    {
        var controllerCodeId = new ControllerCodeId();
        var classHeader      = classReader.DeserializeClass(reader);

        switch (classHeader.Schema)
        {
            case ControllercodeidSchema1:
                controllerCodeId.YearMonth    = reader.ReadUInt16();
                controllerCodeId.DayHour      = reader.ReadUInt16();
                controllerCodeId.MinSec       = reader.ReadUInt16();
                controllerCodeId.RevisionHigh = reader.ReadUInt16();
                controllerCodeId.RevisionLow  = reader.ReadUInt16();
                break;
            default: throw new NotSupportedException($"Handling of type {nameof(ControllerCodeId)} schema {classHeader.Schema} is not supported");
        }

        return controllerCodeId;
    }

    #endregion

    /// <summary>
    /// The class header of the map itself is read and discarded; its schema is not checked before
    /// the entries are read.
    /// </summary>
    public IDictionary<string, ControllerCodeId> DeserializeAll(StarBinaryReader reader, MfcClassReader classReader)
    {
        classReader.DeserializeClass(reader);
        return DeserializeControllerIds(reader, classReader);
    }

    private IDictionary<string, ControllerCodeId> DeserializeControllerIds(StarBinaryReader reader, MfcClassReader classReader)
    {
        IDictionary<string, ControllerCodeId> controllerCodeIdMap = new Dictionary<string, ControllerCodeId>();
        var controllerCount = reader.ReadCount();

        for (var i = 0; i < controllerCount; i++)
        {
            // Each entry is a C string name followed by an object marker, and the code id body
            // comes after the marker.
            var name              = reader.ReadCString();
            var controllerCodeIdObject = classReader.ReadObject(reader);

            if (controllerCodeIdObject.ClassName == ClassNameControllerCodeId)
            {
                var controllerCodeId = Deserialize(reader, classReader);
                // Dictionary.Add throws ArgumentException when a name repeats, so a map with two
                // entries of the same name fails as a whole.
                controllerCodeIdMap.Add(name, controllerCodeId);
            }

            else
            {
                throw new NotSupportedException($"Handling of type {nameof(ControllerCodeId)} class {controllerCodeIdObject.ClassName} is not supported");
            }
        }

        return controllerCodeIdMap;
    }
}
