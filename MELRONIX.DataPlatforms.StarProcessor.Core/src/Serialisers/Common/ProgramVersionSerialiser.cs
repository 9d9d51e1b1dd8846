
/*
 * Reads a program version number as a 32-bit value whose layout depends on the class schema read
 * first. Schema 2 wraps it in an options block with a 16-bit flag word, schema 1 stores it
 * directly, and any other schema throws NotSupportedException. The options path returns 0 when the
 * version bit is clear or the options size is zero.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common
{
    internal class ProgramVersionSerialiser : IProgramVersionSerialiser
    {
        private const ushort ProgverOption1 = 1;
        private const ushort ProgramversionidSchema1 = 1;
        private const ushort ProgramversionidSchema2 = 2;

        public uint Deserialize(StarBinaryReader reader, MfcClassReader classReader)
        {
            uint version = 0;

            var ushClassSchema = classReader.DeserializeClass(reader).Schema;

            if (ushClassSchema == ProgramversionidSchema2)
            {
                version = DeserialiseOptions(reader, classReader);
            }
            else
            {
                version = DeserialiseSchema1(reader, ushClassSchema);
            }
            return version;
        }



        internal static uint DeserialiseSchema1(StarBinaryReader reader, ushort schema)
        {
            if (schema == ProgramversionidSchema1)
            {
                return reader.ReadUInt32();
            }

            throw new NotSupportedException($"Invalid Program version/schema1 {schema}");
        }

        private static uint DeserialiseOption(StarBinaryReader reader, ushort optionFlag)
        {
            uint version = 0;
            // The caller in this class passes ProgverOption1, so the version is read there.
            if (optionFlag == ProgverOption1)
            {
                version = reader.ReadUInt32();
            }
            return version;
        }
        private static uint DeserialiseOptions(StarBinaryReader reader, MfcClassReader classReader)
        {
            uint version = 0;
            ushort mask = ProgverOption1;
            ushort optionFlags = reader.ReadUInt16();
            // Only bit 1 is tested. When it is set, the options body must hold exactly the 4-byte
            // version, or an exception is thrown.
            if ((optionFlags & mask) == ProgverOption1)
            {
                uint optionSize = reader.ReadOptionsSize();
                if (optionSize > 0)
                {
                    long optionEndPosition = reader.Position + optionSize;
                    version = DeserialiseOption(reader, ProgverOption1);
                    if (reader.Position != optionEndPosition)
                    {
                        throw new Exception("Not all Options read!");
                    }
                }
            }
            return version;
        }
    }
}
