/*
 * Reads session details: a class header, a session-info list of detail strings, then a run of
 * further class objects. The class schema decides how far that run gets. The detail strings are
 * the only data returned. The objects that follow are read through the class reader to move the
 * stream past them, and their results are discarded.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common
{
    public class SessionDetailsSerialiser : ISessionDetailsSerialiser
    {
        private readonly IDetailStringSerialiser detailStringSerialiser;
        private const ushort SessionInfoVersion1 = 1;
        private const ushort Schema1 = 1;
        private const ushort Schema2 = 2;
        private const ushort Schema3 = 3;
        private const ushort Schema4 = 4;
        private const ushort Schema5 = 5;
        private const ushort Schema6 = 6;

        public SessionDetailsSerialiser(IDetailStringSerialiser detailStringSerialiser)
        {
            this.detailStringSerialiser = detailStringSerialiser;
        }

        public List<DetailString> Deserialize(StarBinaryReader reader, MfcClassReader classReader)
        {
            // The detail strings are read before the schema is checked, so an unsupported schema
            // throws only after they have been consumed.
            MfcClass classObject = classReader.DeserializeClass(reader);
            List<DetailString> SessionDetails = DeserialiseSessionInfoDetails(reader, classReader);
            ushort schema = classObject.Schema;
            switch (schema)
            {
                case Schema1:
                case Schema2:
                case Schema3:
                case Schema4:
                case Schema5:
                case Schema6:
                    {
                        // For schemas 5 and 6 all 18 ReadObject calls run in order. Schemas 1 to 3
                        // throw NotImplementedException at the first check, and schema 4 at the
                        // Schema5 check.
                        classReader.ReadObject(reader);
                        if (Schema4 > schema)
                        {
                            throw new NotImplementedException();
                        }
                        classReader.ReadObject(reader);
                        if (Schema3 > schema)
                        {
                            throw new NotImplementedException();
                        }
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        if (Schema5 > schema)
                        {
                            throw new NotImplementedException();
                        }
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        if (Schema2 > schema)
                        {
                            throw new NotImplementedException();
                        }
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        if (Schema3 > schema)
                        {
                            throw new NotImplementedException();
                        }
                        classReader.ReadObject(reader);
                        classReader.ReadObject(reader);
                        break;
                    }
                default:
                    throw new NotSupportedException($"Schema {schema} is not supported for SessionDetails");
            }
            return SessionDetails;
        }

        private List<DetailString> DeserialiseSessionInfoDetails(StarBinaryReader reader, MfcClassReader classReader)
        {
            // This uses ReadClass rather than DeserializeClass. Only session info schema 1 is
            // accepted; anything else throws NotSupportedException.
            MfcClass classData = classReader.ReadClass(reader);

            if (classData.Schema == SessionInfoVersion1)
            {
                List<DetailString> sessiondetails = detailStringSerialiser.DeserializeAll(reader, classReader);
                return sessiondetails;
            }
            throw new NotSupportedException($"Schema {classData.Schema} is not supported for SessionInfo DetailString");
        }

    }
}
