/*
 * Reads an event description behind a class header of schema 1: a name-keyed map of ECU events,
 * then a list of id objects for the event parameter holders. Any other schema throws a plain
 * Exception rather than NotSupportedException, so a caller that catches only NotSupportedException
 * will not catch it.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of EventDescriptions
/// </summary>
internal class EventDescriptionSerialiser : IEventDescriptionSerialiser
{
    private const ushort EventDescriptionSchema1 = 0x0001;

    private readonly IEcuEventSerialiser ecuEventSerialiser;

    private readonly IIdObjectSerialiser idObjectSerialiser;

    public EventDescriptionSerialiser(IIdObjectSerialiser idObjectSerialiser,
        IEcuEventSerialiser ecuEventSerialiser)
    {
        this.idObjectSerialiser = idObjectSerialiser;
        this.ecuEventSerialiser = ecuEventSerialiser;
    }

    public EventDescription Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var eventDescr = new EventDescription();

        // version
        var mfcClass = classReader.DeserializeClass(reader);
        var schema = mfcClass.Schema;
        if (schema == EventDescriptionSchema1)
        {
            eventDescr.EventsMap = MapByItem(reader, classReader);
            eventDescr.EventParamHolderList = idObjectSerialiser.DeserialiseList(reader);
        }
        else
        {
            throw new Exception("Bad Schema");
        }

        return eventDescr;
    }

    private List<EcuEvent> MapByItem(StarBinaryReader reader, MfcClassReader classReader)
    {
        var ecuEvents = new List<EcuEvent>();

        // 16-bit count read directly, as in the error-group map.
        var mapCount = reader.ReadUInt16();

        for (var i = 0; i < mapCount; ++i)
        {
            // Name
            var name = reader.ReadCString();
            var mfcClass = classReader.ReadObject(reader);

            if (mfcClass.ClassName == "CTEcuEvent")
            {
                var ecuEvent = ecuEventSerialiser.Deserialise(reader, classReader);
                // The map key replaces the Name on the event returned by the nested serialiser.
                ecuEvent.Name = name;
                ecuEvents.Add(ecuEvent);
            }
            else
            {
                throw new NotSupportedException(
                    $"Class {mfcClass.ClassName} is not supported for type EcuEvent");
            }
        }

        return ecuEvents;
    }
}
