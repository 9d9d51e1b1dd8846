/*
 * Reads a parameter group whose class header must carry schema 277; any other schema throws
 * NotSupportedException. A ushort options word follows, then a length-prefixed block holding the
 * group's name, creator, comment, member parameters and child groups.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;

internal class ParamGroupSerialiser : IParamGroupSerialiser
{
    private const ushort ParamgroupOption1 = 1;
    private const ushort ParamgroupOptionContainsChannelParameters = 2;
    private const ushort ParamgroupOptionReadOnly = 4;
    private const ushort ParamgroupOptionSortParameters = 8;
    private const ushort ParamgroupSchema7 = 277;
    private readonly IIdObjectSerialiser idObjectSerialiser;

    public ParamGroupSerialiser(IIdObjectSerialiser idObjectSerialiser)
    {
        this.idObjectSerialiser = idObjectSerialiser;
    }

    public ParamGroup Deserialize(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        var paramGroup = new ParamGroup();
        var classHeader = mfcClassReader.DeserializeClass(reader);
        var schema = classHeader.Schema;
        if (schema == ParamgroupSchema7)
        {
            paramGroup = DeserialiseOptions(reader);
        }
        else
        {
            throw new NotSupportedException(
                $"Handling of type {nameof(ParamGroup)} schema {schema} is not supported."
            );
        }

        return paramGroup;
    }

    private ParamGroup DeserialiseOption(StarBinaryReader reader, uint dwOptionFlag)
    {
        var paramGroup = new ParamGroup();
        // Fields are read only when bit 1 is set, in this fixed order: a read-only state byte, an
        // id object, three strings, then two id lists. Bits 2, 4 and 8 read no bytes here, so a
        // non-empty block with bit 1 clear ends in the "Not all Options read!" exception.
        if ((dwOptionFlag & ParamgroupOption1) == ParamgroupOption1)
        {
            paramGroup.UserReadOnlyDataState = reader.ReadByte();
            paramGroup.IdObject = idObjectSerialiser.Deserialise(reader);
            paramGroup.Name = reader.ReadCString();
            paramGroup.CreatedBy = reader.ReadCString();
            paramGroup.Comment = reader.ReadCString();
            paramGroup.Params = idObjectSerialiser.DeserialiseList(reader);
            paramGroup.ParamGroups = idObjectSerialiser.DeserialiseList(reader);
        }

        return paramGroup;
    }

    private ParamGroup DeserialiseOptions(StarBinaryReader reader)
    {
        var paramGroup = new ParamGroup();
        // The mask is 1|2|4|8 = 15, and any of these bits makes the reader expect a size. For
        // example, word 4 alone still reads the size.
        const int PARAMGROUP_OPTIONS =
            ParamgroupOption1
            | ParamgroupOptionContainsChannelParameters
            | ParamgroupOptionReadOnly
            | ParamgroupOptionSortParameters;
        var dwOptionsFlags = reader.ReadUInt16();
        if ((dwOptionsFlags & PARAMGROUP_OPTIONS) > 0)
        {
            var optionSize = reader.ReadOptionsSize();
            if (optionSize > 0)
            {
                // The reader must land exactly at the end. For example, a size of 60 at position
                // 10 requires position 70, otherwise the exception below is thrown.
                var endOfOptions = reader.Position + optionSize;
                paramGroup = DeserialiseOption(reader, dwOptionsFlags);
                if (reader.Position != endOfOptions)
                {
                    throw new Exception("Not all Options read!");
                }
            }
        }

        return paramGroup;
    }
}
