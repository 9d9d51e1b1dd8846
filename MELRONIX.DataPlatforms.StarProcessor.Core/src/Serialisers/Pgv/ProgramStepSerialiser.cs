/*
 * Reads one program step record. The class schema decides the layout, and only schema 5 is decoded
 * in full. Schemas 2 to 4 pass the shared fields and then throw NotImplementedException, schema 1
 * throws straight away, and any other value throws NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

internal class ProgramStepSerialiser : IProgramStepSerialiser
{
    #region Constants

    private const ushort ProgramStepSchema1 = 1;
    private const ushort ProgramStepSchema2 = 2;
    private const ushort ProgramStepSchema3 = 3;
    private const ushort ProgramStepSchema4 = 4;
    private const ushort ProgramStepSchema5 = 5;

    #endregion

    #region Implementation of IProgramStepSerialiser

    public ProgramStep Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var programStep = new ProgramStep();
        var classHeader = classReader.DeserializeClass(reader);

        // Schemas 2 to 5 share the first seven fields; the command is read as a UInt32 and cast to
        // ProgramCommand without a range check.
        switch (classHeader.Schema)
        {
            case ProgramStepSchema1: throw new NotImplementedException($"Schema {ProgramStepSchema1} is not implemented for type {nameof(ProgramStep)}");
            case ProgramStepSchema2:
            case ProgramStepSchema3:
            case ProgramStepSchema4:
            case ProgramStepSchema5:
                programStep.Command     = (ProgramCommand) reader.ReadUInt32();
                programStep.Pause       = reader.ReadUInt32();
                programStep.Zone        = reader.ReadUInt16();
                programStep.Cntlr       = reader.ReadCString();
                programStep.OptDelCfg   = reader.ReadBoolean();
                programStep.RepeatCount = reader.ReadUInt32();
                programStep.RepeatRate  = reader.ReadUInt32();

                // SubCode is a single byte. For schemas 2 to 4 the exception here comes after the
                // seven shared fields have been consumed from the stream.
                if (classHeader.Schema >= ProgramStepSchema5)
                {
                    programStep.SubCode = reader.ReadByte();
                }
                else
                {
                    throw new NotImplementedException($"Schema {classHeader.Schema} is not implemented for type {nameof(ProgramStep)}");
                }

                // For schema 5 the remaining fields come in the order Delay (UInt32) and then
                // CntlrId (UInt16).
                if (classHeader.Schema >= ProgramStepSchema3)
                {
                    programStep.Delay = reader.ReadUInt32();
                }

                if (classHeader.Schema >= ProgramStepSchema4)
                {
                    programStep.CntlrId = reader.ReadUInt16();
                }
                else
                {
                    throw new NotImplementedException($"Schema {classHeader.Schema} is not implemented for type {nameof(ProgramStep)}");
                }

                break;
            default: throw new NotSupportedException($"Schema {classHeader.Schema} is not supported for type {nameof(ProgramStep)}");
        }

        return programStep;
    }

    #endregion
}
