/*
 * Reads virtual parameters in two layouts. DeserialiseOptions reads the base options through the
 * meas param serialiser. If bit 65536 is set in the flags it returned, a second sized block
 * follows, holding a value function and a units string. Deserialize reads a class header and, for
 * schema 1, a full meas param followed by the same value function and units fields; schema 2
 * throws NotImplementedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common
{
    internal class VirtualParamSerialiser : IVirtualParamSerialiser
    {
        private readonly IValueFuncSerialiser valueFuncSerialiser;
        private readonly IMeasParamSerialiser measParamSerialiser;
        private const ushort VirtualparamSchema1 = 1;
        private const ushort VirtualparamSchema2 = 2;
        private const uint ParamOptVirtual = 65536;

        public VirtualParamSerialiser(IValueFuncSerialiser valueFuncSerialiser, IMeasParamSerialiser measParamSerialiser)
        {
            this.valueFuncSerialiser = valueFuncSerialiser;
            this.measParamSerialiser = measParamSerialiser;
        }


        public MeasParam DeserialiseOptions(StarBinaryReader reader, MfcClassReader mfcClassReader)
        {
            MeasParam virtualParam = measParamSerialiser.DeserializeOptions(reader);
            uint flag_byte = virtualParam.OptionsFlags;
            // This relies on OptionsFlags holding the full flag word from the meas param
            // serialiser, including bits above its own options. For example, flags of 65539 pass
            // this check, and the virtual block starts right after the base options body.
            if ((flag_byte & ParamOptVirtual) > 0)
            {
                uint optionSize = reader.ReadOptionsSize();
                if (optionSize > 0)
                {
                    long optionEndPosition = reader.Position + optionSize;
                    // Only the masked bit is passed, which equals ParamOptVirtual here, so the
                    // equality check in DeserialiseOption succeeds. That method fills the existing
                    // MeasParam in place instead of returning a new one.
                    DeserialiseOption(reader, (flag_byte & ParamOptVirtual), mfcClassReader, virtualParam);
                    if (reader.Position != optionEndPosition)
                    {
                        throw new Exception("Not all Options read!");
                    }
                }
            }
            return virtualParam;
        }

        public MeasParam Deserialize(StarBinaryReader reader, MfcClassReader mfcClassReader)
        {
            ushort ushClassSchema = mfcClassReader.DeserializeClass(reader).Schema;

            if (ushClassSchema == VirtualparamSchema2)
            {
                throw new NotImplementedException($"Handling of type virtual {nameof(MeasParam)} schema {ushClassSchema} is not implemented.");
            }
            return DeserialisePreSchema2(reader, mfcClassReader, ushClassSchema);

        }
        private void DeserialiseOption(StarBinaryReader reader, uint dwOptionFlag, MfcClassReader mfcClassReader, MeasParam virtualParam)
        {
            if (dwOptionFlag == ParamOptVirtual)
            {
                virtualParam.FuncIdent = valueFuncSerialiser.Deserialize(reader, mfcClassReader);
                virtualParam.Units = reader.ReadCString();
            }
        }

        private MeasParam DeserialisePreSchema2(StarBinaryReader reader, MfcClassReader mfcClassReader, ushort Schema)
        {
            var virtualParam = new MeasParam();
            if (Schema == VirtualparamSchema1)
            {
                // The value function and units follow the meas param body in the stream, so they
                // are read only after this call returns.
                virtualParam = measParamSerialiser.Deserialize(reader, mfcClassReader, true);
                virtualParam.FuncIdent = valueFuncSerialiser.Deserialize(reader, mfcClassReader);
                virtualParam.Units = reader.ReadCString();
            }

            return virtualParam;
        }
    }
}
