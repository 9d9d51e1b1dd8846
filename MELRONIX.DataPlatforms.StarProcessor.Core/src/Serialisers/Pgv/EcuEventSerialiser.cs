/*
 * Reads an ECU event record whose fields accumulate with its schema version. After the class
 * header is consumed through the shared MfcClassReader, versions 1 to 4 all read an id object, a
 * description and a time stamp. Each higher version appends more: a priority from version 2, a
 * special function name from version 3, and three conversion holders from version 4. Any version
 * outside 1 to 4 throws NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// The serialiser for the ECU event object
/// </summary>
internal class EcuEventSerialiser : IEcuEventSerialiser
{
    private const ushort ParamEventVer1 = 1;
    private const ushort ParamEventVer2 = 2;
    private const ushort ParamEventVer3 = 3;
    private const ushort ParamEventVer4 = 4;
    
    private readonly IIdObjectSerialiser idObjectSerialiser;
    
    public EcuEventSerialiser(IIdObjectSerialiser idObjectSerialiser)
    {
        this.idObjectSerialiser = idObjectSerialiser;
    }
    
    /// <summary>
    /// Deserialises an ECU event from the binary data reader given
    /// </summary>
    /// <param name="reader">The reader for the binary data</param>
    /// <param name="classReader">The stateful reader for the binary data</param>
    /// <returns>The ECU event</returns>
    
    public EcuEvent Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var ecuEvent = new EcuEvent();

        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
        
        switch (schema)
        {
            // The or pattern accepts exactly versions 1 to 4, and the later >= tests decide how
            // much of the record is present. For example, a version 2 event reads the priority but
            // leaves the function name and holders unset.
            case ParamEventVer1 or 
                ParamEventVer2 or 
                ParamEventVer3 or 
                ParamEventVer4:
                ecuEvent.IdObject = this.idObjectSerialiser.Deserialise(reader);
                ecuEvent.Description = reader.ReadCString();
                ecuEvent.TempTime = reader.ReadCDateTime();
                if (schema >= ParamEventVer2)
                {
                    ecuEvent.EventPriority = (EventPriority)reader.ReadUInt32();
                }
                if (schema >= ParamEventVer3)
                {
                    ecuEvent.SpecialFunctionName = reader.ReadCString();
                }

                if (schema >= ParamEventVer4)
                {
                    // Each holder is read by the id object serialiser, which takes only the binary
                    // reader.
                    ecuEvent.ConvHolderW1 = this.idObjectSerialiser.Deserialise(reader);
                    ecuEvent.ConvHolderW2 = this.idObjectSerialiser.Deserialise(reader);
                    ecuEvent.ConvHolderW3 = this.idObjectSerialiser.Deserialise(reader);
                }

                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(EcuEvent)}");
        }
        
        return ecuEvent;
    }
}
