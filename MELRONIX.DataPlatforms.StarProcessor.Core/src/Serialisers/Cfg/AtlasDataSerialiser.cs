/*
 * Reads an atlas data record from a binary reader. The record is a 16-bit schema, then in fixed
 * order an optional comms path list, a directory list, one app set object and a keyed list of
 * param groups. Each nested object is preceded by a class header, read through the class reader.
 * The body goes to the injected app set or param group serialiser only when that header names the
 * expected class. An unexpected schema or class name throws NotSupportedException, which abandons
 * the whole record and leaves the reader part way through it.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg
{
    internal class AtlasDataSerialiser : IAtlasDataSerialiser
    {
        /// <summary>
        /// These names are compared by exact, case-sensitive string equality with the class header
        /// read just before each nested object.
        /// </summary>
        private const string ClassNameAppSet = "CTAppSet";
        private const string ClassNameParamGroup = "CTParamGroup";

        private readonly IAppSetSerialiser appSetSerialiser;
        private readonly IParamGroupSerialiser paramGroupSerialiser;

        public AtlasDataSerialiser(IParamGroupSerialiser paramGroupSerialiser, IAppSetSerialiser appSetSerialiser)
        {
            this.paramGroupSerialiser = paramGroupSerialiser;
            this.appSetSerialiser = appSetSerialiser;
        }

        public AtlasData Deserialise(StarBinaryReader reader, MfcClassReader classReader)
        {
            var atlasData = new AtlasData();
            ushort ushOldestSchemaTheCodeCanRead = reader.ReadUInt16();
            switch (ushOldestSchemaTheCodeCanRead)
            {
                case 1:
                case 2:
                    {
                        // Schemas 1 and 2 share one path. Schema 2 only adds the comms path block
                        // ahead of the directories, so a schema 1 record starts straight with the
                        // directory count.
                        if (ushOldestSchemaTheCodeCanRead >= 2)
                        {
                            atlasData.CommsPaths = DeserialiseCommsPaths(reader);
                        }
                        atlasData.Directories = DeserialiseDirectories(reader);
                        atlasData.AppSet = DeserialiseAppSet(reader, classReader);
                        atlasData.AtlasGroupsMap = DeserialiseAtlasGroupsMap(reader, classReader);
                        break;
                    }
                default:
                    throw new NotSupportedException($"Handling of type {nameof(AtlasData)} schema {ushOldestSchemaTheCodeCanRead} is not supported.");
            }
            return atlasData;
        }

        private AppSet DeserialiseAppSet(StarBinaryReader reader, MfcClassReader classReader)
        {
            // The class header is consumed here so that the app set serialiser starts at the first
            // field of the body.
            MfcClass classData = classReader.ReadObject(reader);
            if (classData.ClassName == ClassNameAppSet)
            {
                return appSetSerialiser.Deserialize(reader, classReader);
            }
            throw new NotSupportedException($"Handling of type {nameof(AppSet)} class {classData.ClassName} is not supported.");
        }

        private List<SerializableKeyValuePair<string, ParamGroup>> DeserialiseAtlasGroupsMap(StarBinaryReader reader, MfcClassReader classReader)
        {
            // Pairs go into a list rather than a dictionary, so duplicate keys are all kept in
            // file order. A count of zero gives an empty list.
            uint uintCount = reader.ReadCount();
            var atlasGroupsMap = new List<SerializableKeyValuePair<string, ParamGroup>>();
            for (int i = 0; i < uintCount; i++)
            {
                var strKey = reader.ReadCString();
                MfcClass classDataParamGroup = classReader.ReadObject(reader);
                if (classDataParamGroup.ClassName == ClassNameParamGroup)
                {
                    ParamGroup valueParamGroup = paramGroupSerialiser.Deserialize(reader, classReader);
                    atlasGroupsMap.Add(new SerializableKeyValuePair<string, ParamGroup>(strKey, valueParamGroup));
                }
                else
                {
                    throw new NotSupportedException($"Handling of type List<{nameof(SerializableKeyValuePair<string, ParamGroup>)}> class {classDataParamGroup.ClassName} is not supported.");
                }
            }
            return atlasGroupsMap;
        }

        private static List<SerializableKeyValuePair<ushort, string>> DeserialiseCommsPaths(StarBinaryReader reader)
        {
            // This count is a plain 16-bit value, unlike the ReadCount values used elsewhere. Each
            // entry is a 16-bit id followed by a C string.
            ushort ushPathsCount = reader.ReadUInt16();
            var commsPaths = new List<SerializableKeyValuePair<ushort, string>>();
            for (int i = 0; i < ushPathsCount; i++)
            {
                ushort nId = reader.ReadUInt16();
                var strComPath = reader.ReadCString();
                commsPaths.Add(new SerializableKeyValuePair<ushort, string>(nId, strComPath));
            }
            return commsPaths;
        }

        private static string[] DeserialiseDirectories(StarBinaryReader reader)
        {
            uint uintCount = reader.ReadCount();
            // The array is sized from the count before any string is read; a count of zero yields
            // an empty array.
            var strings = new string[(int)uintCount];
            for (int i = 0; i < uintCount; i++)
            {
                strings[i] = reader.ReadCString();
            }
            return strings;
        }
    }
}
