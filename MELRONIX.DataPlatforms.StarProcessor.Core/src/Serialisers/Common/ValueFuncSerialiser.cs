/*
 * Reads a value-function wrapper: a class header whose schema must be 1, followed by the function
 * identifier, which is returned. Any other schema throws NotImplementedException before the
 * identifier is read.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common
{
    internal class ValueFuncSerialiser : IValueFuncSerialiser
    {
        private readonly IFuncIdentSerialiser funcIdentSerialiser;
        private const ushort ValuefuncSchema1 = 1;

        public ValueFuncSerialiser(IFuncIdentSerialiser funcIdentSerialiser)
        {
            this.funcIdentSerialiser = funcIdentSerialiser;
        }

        public FuncIdent Deserialize(StarBinaryReader reader, MfcClassReader mfcClassReader)
        {
            MfcClass packageClass = mfcClassReader.DeserializeClass(reader);
            if (packageClass.Schema == ValuefuncSchema1)
            {
                return funcIdentSerialiser.Deserialise(reader);
            }
            throw new NotImplementedException($"Handling of type value {nameof(FuncIdent)} version {packageClass.Schema} is not implemented.");
        }
    }
}
