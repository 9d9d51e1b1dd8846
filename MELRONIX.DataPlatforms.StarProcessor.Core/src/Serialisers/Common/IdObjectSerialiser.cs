/*
 * Reads IdObject records, alone or as a schema-tagged list, from the Star stream. Each record
 * starts with a 32-bit schema. Only schemas 273 and 2 are decoded; the rest throw
 * NotImplementedException or NotSupportedException. A decoded record holds an identifier, a type
 * built from two 32-bit words, and a location whose upper 16 bits become AppId.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal class IdObjectSerialiser : IIdObjectSerialiser
{
    private const ushort IdobjectholderSchema1 = 1;

    private const ushort IdobjectholderSchema2 = 2;

    private const uint IdobjectlistSchema1 = 1u;

    private const ushort IdObjectSchema1 = 256;

    private const ushort IdObjectSchema2 = 272;

    private const ushort IdObjectSchema3 = 273;

    private const ushort IdObjectSchema4 = 274;

    public IdObject Deserialise(StarBinaryReader reader)
    {
        // The schema is 32 bits wide here and is matched against both the holder constants (1, 2)
        // and the object constants (256 to 274).
        var schema = reader.ReadUInt32();

        var idObject = new IdObject();
        switch (schema)
        {
            case IdObjectSchema1:
            case IdObjectSchema2:
                throw new NotImplementedException($"Handling of type {"IdObject"} schema {schema} is not implemented.");
            // Schema 273 also copies Identifier into OriginalIdentifier; schema 2 below leaves
            // OriginalIdentifier unset.
            case IdObjectSchema3:
            {
                idObject.Identifier = reader.DeserializeCid();
                idObject.OriginalIdentifier = idObject.Identifier;

                var dwordLow = reader.ReadUInt32();
                var dwordHigh = reader.ReadUInt32();
                // The low word is read before the high word, and both are passed in that order to
                // DWordsToQWord.
                idObject.Type = TDataTypeUtilsH.DWordsToQWord(dwordLow, dwordHigh);

                idObject.Location = reader.ReadUInt32();

                break;
            }
            case IdobjectholderSchema1:
            case IdObjectSchema4:
                throw new NotImplementedException($"Handling of type {"IdObject"} schema {schema} is not implemented.");
            case IdobjectholderSchema2:
            {
                idObject.Identifier = reader.DeserializeCid();

                var binaryDword = reader.ReadUInt32();
                var binaryDword2 = reader.ReadUInt32();
                idObject.Type = TDataTypeUtilsH.DWordsToQWord(binaryDword, binaryDword2);

                idObject.Location = reader.ReadUInt32();

                break;
            }
            default:
                throw new NotSupportedException($"Handling of type {"IdObject"} schema {schema} is not supported.");
        }

        // Keeps the upper 16 bits of Location. For example, 0x00030001 gives AppId 3.
        idObject.AppId = ExtractAppId(idObject.Location);

        return idObject;
    }

    public List<IdObject> DeserialiseList(StarBinaryReader reader)
    {
        var idObjects = new List<IdObject>();
        var schema = reader.ReadUInt32();
        if (schema == IdobjectlistSchema1)
        {
            // Only list schema 1 is accepted. Each element goes through Deserialise, so one
            // unsupported element schema aborts the whole list.
            var count = reader.ReadCount();
            for (var i = 0; i < count; i++)
            {
                var idObject = Deserialise(reader);
                idObjects.Add(idObject);
            }
        }
        else
        {
            throw new NotSupportedException($"Handling of type {"IdObject"} schema {schema} is not supported.");
        }

        return idObjects;
    }

    private ushort ExtractAppId(uint location)
    {
        return (ushort)(location >> 16);
    }
}
