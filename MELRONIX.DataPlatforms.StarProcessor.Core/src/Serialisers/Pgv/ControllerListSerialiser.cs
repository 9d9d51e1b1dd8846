/*
 * Reads a controller list. After the class header is consumed through the shared MfcClassReader,
 * schema 1 reads, in stream order, a counted list of controllers, two sensor summary values and a
 * counted list of program steps. Each list element is preceded by an object tag read with
 * ReadObject. The tag's class name must match the expected type before the element is passed to
 * the controller or program step serialiser. A mismatch, or any other schema, throws
 * NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// The serialiser for the controller list object
/// </summary>
internal class ControllerListSerialiser : IControllerListSerialiser
{
    private const string ClassNameController = "CTController";
    private const string ClassNameProgramStep = "CTProgramStep";

    private const ushort ControllerListSchema1 = 1;

    private readonly IControllerSerialiser controllerSerialiser;
    
    private readonly IProgramStepSerialiser programStepSerialiser;
    
    public ControllerListSerialiser(IControllerSerialiser controllerSerialiser, IProgramStepSerialiser programStepSerialiser)
    {
        this.controllerSerialiser = controllerSerialiser;
        this.programStepSerialiser = programStepSerialiser;
    }

    /// <summary>
    /// Deserialises a controller list from the binary data reader given
    /// </summary>
    /// <param name="reader">The reader for the binary data</param>
    /// <param name="classReader">The stateful reader for the binary data</param>
    /// <returns>The controller list</returns>
    public ControllerList Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var controllerList = new ControllerList();

        //Deserialise the header before the actual controller list data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
        
        switch (schema)
        {
            case ControllerListSchema1:
                // The sensor values sit between the two lists in the stream. The controllers must
                // therefore be fully read before them, and the program steps only after.
                controllerList.Controllers = this.GetControllers(reader, classReader);
                controllerList.NumOfSensorControllers = reader.ReadUInt16();
                controllerList.SensorDataAreaSize = reader.ReadUInt32();
                controllerList.ProgramSteps = this.GetProgramSteps(reader, classReader);
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(ControllerList)}");
        }
        
        return controllerList;
    }

    private Controller[] GetControllers(StarBinaryReader reader, MfcClassReader classReader)
    {
        // Counts here are 16-bit, so a list holds at most 65535 entries; a count of zero gives an
        // empty array and no objects are read.
        var numberOfControllers = reader.ReadUInt16();
        var controllers = new Controller[numberOfControllers];

        for (var i = 0; i < numberOfControllers; i++)
        {
            // ReadObject yields the class name used for the check. The controller serialiser then
            // calls DeserializeClass itself to get the schema.
            var controllerHeader = classReader.ReadObject(reader);
            if (controllerHeader.ClassName == ClassNameController)
            {
                controllers[i] = this.controllerSerialiser.Deserialise(reader, classReader);
            }
            else
            {
                throw new NotSupportedException(
                    "Class " + controllerHeader.ClassName + " is not supported for type Controller");
            }
        }

        return controllers;
    }

    private ProgramStep[] GetProgramSteps(StarBinaryReader reader, MfcClassReader classReader)
    {
        var numberOfSteps = reader.ReadUInt16();
        var programSteps = new ProgramStep[numberOfSteps];

        for (var i = 0; i < numberOfSteps; i++)
        {
            // This follows the same pattern as the controllers: a tag whose class name must be
            // CTProgramStep, then the step body.
            var programStepHeader = classReader.ReadObject(reader);
            if (programStepHeader.ClassName == ClassNameProgramStep)
            {
                programSteps[i] = this.programStepSerialiser.Deserialise(reader, classReader);
            }
            else
            {
                throw new NotSupportedException(
                    "Class " + programStepHeader.ClassName + " is not supported for type ProgramStep");
            }
        }

        return programSteps;
    }
}
