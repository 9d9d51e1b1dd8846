/*
 * Reads one controller record whose layout grows with its schema number. After the class header is
 * consumed through the shared MfcClassReader, each schema threshold from 1 to 6 adds a further
 * group of fields, read in ascending order. For example, a schema 4 record reads the groups for 1,
 * 2, 3 and 4 and leaves the later fields at their defaults.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// The serialiser for the controller object
/// </summary>
internal class ControllerSerialiser : IControllerSerialiser
{
    private const ushort ControllerSchema1 = 1;
    
    private const ushort ControllerSchema2 = 2;
    
    private const ushort ControllerSchema3 = 3;
    
    private const ushort ControllerSchema4 = 4;

    private const ushort ControllerSchema5 = 5;

    private const ushort ControllerSchema6 = 6;

    /// <summary>
    /// Deserialises a controller from the binary data reader given
    /// </summary>
    /// <param name="reader">The reader for the binary data</param>
    /// <param name="classReader">The stateful reader for the binary data</param>
    /// <returns>The controller</returns>
    
    public Controller Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var controller = new Controller();

        // Deserialise the header before the actual controller data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
        
        // A schema of 0 reads no fields and returns a default controller; a schema above 6 is read
        // like schema 6, with no exception.
        if (schema >= ControllerSchema1)
        {
            controller.BootControllerId = reader.ReadUInt16();
            controller.Name = reader.ReadCString();
            controller.BootResponseCode = reader.ReadUInt16();
            controller.RunFromRam = reader.ReadBoolean();
            controller.DeleteErrors = reader.ReadBoolean();
            controller.CopyRomToRam = reader.ReadBoolean();
            controller.SensorOffset = reader.ReadUInt16();
            controller.SensorSize = reader.ReadUInt16();
            controller.SensorOrder = reader.ReadUInt16();
            controller.SensorLeaveZone = reader.ReadUInt16();
            controller.SensorConfigBlock = reader.ReadBoolean();
            controller.SensorInjectorSize = reader.ReadUInt16();
        }

        if (schema >= ControllerSchema2)
        {
            controller.ProgMethod = reader.ReadUInt32();
        }

        if (schema >= ControllerSchema3)
        {
            // The 32-bit value is cast to SensorNodeType without a range check.
            controller.SensorNodeType = (Enumerations.SensorNodeType)reader.ReadUInt32();
        }

        if (schema >= ControllerSchema4)
        {
            // The application id and response code follow the boot id and response code read in
            // the schema 1 group; the comms path follows them.
            controller.AppControllerId = reader.ReadUInt16();
            controller.AppResponseCode = reader.ReadUInt16();
            controller.CommsPath = reader.ReadUInt16();
        }

        if (schema >= ControllerSchema5)
        {
            controller.ReadRam = reader.ReadBoolean();
        }

        if (schema >= ControllerSchema6)
        {
            controller.BurstUploadSize = reader.ReadUInt16();
        }
        
        return controller;
    }
}
