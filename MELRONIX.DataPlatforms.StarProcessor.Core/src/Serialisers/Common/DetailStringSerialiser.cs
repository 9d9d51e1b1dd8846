/*
 * Reads DetailString objects, and lists of them, from a Star binary stream using MFC-style class
 * headers. A list is read as a count followed by tagged objects, and each object must be a
 * CTDetailString. Each DetailString passes two version checks and then reads a Detail. That Detail
 * can hold its own nested list of DetailStrings, so the methods recurse as deep as the data nests.
 * Detail and DetailString share one 16-bit options word. Each optional block is length-prefixed
 * and must be consumed exactly.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

public class DetailStringSerialiser : IDetailStringSerialiser
{
    private const string ClassNameDetailString = "CTDetailString";

    private const ushort DaqDetailstringSchema2 = 2;

    private const ushort DaqDetailVer4 = 4;

    /// <summary>
    /// Bit 1 of the shared options word selects the Detail block, and bit 8 (below) selects the
    /// DetailString block.
    /// </summary>
    private const ushort DetailOption1 = 1;

    private const ushort DetailStringOption1 = 8;

    public List<DetailString> DeserializeAll(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        return DeserialiseDetailList(reader, mfcClassReader);
    }

    public DetailString Deserialize(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        // The class header's schema must be 2; a second, 16-bit version that must be 4 follows
        // inside DeserializeDaqSchema2.
        ushort schema = mfcClassReader.DeserializeClass(reader).Schema;
        if (schema == DaqDetailstringSchema2)
        {
            return DeserializeDaqSchema2(reader, mfcClassReader);
        }

        throw new NotSupportedException($"Handling of type {"DetailString"} schema {schema} is not supported.");
    }

    /// <summary>
    /// Reads the options word and then, if bit 1 is set, a sized Detail block. If bit 1 is clear or
    /// the size is 0, an empty Detail is returned with only OptionsFlags filled in.
    /// </summary>
    private Detail DeserialiseDetail(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        var detail = new Detail();
        ushort opt_detail = 1;
        var opt = reader.ReadUInt16();
        // Masking with 1 leaves 0 or 1, so only that bit reaches DeserializeDetail. For example,
        // opt = 9 gives 1 here and leaves bit 8 for DeserializeDetailString.
        var opt_detail_flag = opt & opt_detail;
        if (opt_detail_flag > 0)
        {
            var optsize = reader.ReadOptionsSize();
            if (optsize > 0)
            {
                // End offset of the block. Reading must stop exactly there, or the stream is out
                // of step and an exception is thrown.
                var position = reader.Position + optsize;
                detail = DeserializeDetail(reader, mfcClassReader, opt_detail_flag);

                if (reader.Position != position)
                {
                    throw new Exception("Not all Options read!");
                }
            }
        }

        // Stored even when no block was read, because DeserializeDetailString tests bit 8 of this
        // value afterwards.
        detail.OptionsFlags = opt;
        return detail;
    }

    /// <summary>
    /// A count of 0 gives an empty list. Any element whose class name is not CTDetailString aborts
    /// the whole list with NotSupportedException.
    /// </summary>
    private List<DetailString> DeserialiseDetailList(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        var detailStrings = new List<DetailString>();
        var count = reader.ReadCount();
        for (var i = 0; i < count; i++)
        {
            var classInfo = mfcClassReader.ReadObject(reader);
            if (classInfo.ClassName == ClassNameDetailString)
            {
                var detailString = Deserialize(reader, mfcClassReader);
                detailStrings.Add(detailString);
            }
            else
            {
                throw new NotSupportedException($"Handling of type List<{"DetailString"}> class {classInfo.ClassName} is not supported.");
            }
        }

        return detailStrings;
    }

    private DetailString DeserializeDaqSchema2(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        var detailString = new DetailString();
        var schema = reader.ReadUInt16();
        if (schema == DaqDetailVer4)
        {
            detailString = DeserializeDetailString(reader, mfcClassReader);
        }
        else
        {
            throw new NotSupportedException($"Handling of type {"DetailString"}/DAQ2 schema {schema} is not supported.");
        }

        return detailString;
    }

    private Detail DeserializeDetail(StarBinaryReader reader, MfcClassReader mfcClassReader, int dwOptionFlag)
    {
        var detail = new Detail();
        if ((dwOptionFlag & DetailOption1) == DetailOption1)
        {
            detail.ImagePos = reader.ReadUInt16();
            detail.Name = reader.ReadCString();
            detail.DetailType = (DetailType)reader.ReadByte();
            // Recursive step: this nested list reads further DetailStrings, each with its own
            // Detail, before the Groups byte that follows it.
            detail.DetailList = DeserialiseDetailList(reader, mfcClassReader);
            detail.Groups = reader.ReadByte();
        }

        return detail;
    }

    private DetailString DeserializeDetailString(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        var detailString = new DetailString();

        // The Detail has to come first because its options word also carries the DetailString bit
        // tested next.
        var detail = DeserialiseDetail(reader, mfcClassReader);
        const ushort detailStringOption = DetailStringOption1;
        // Only bit 8 survives this mask, so the value passed on is 0 or 8.
        var opt_detailstring_flag = detail.OptionsFlags & detailStringOption;
        if (opt_detailstring_flag > 0)
        {
            var optsize = reader.ReadOptionsSize();
            if (optsize > 0)
            {
                var position = reader.Position + optsize;
                // Calls the static overload, which reads Value, Min and Max only when bit 8 is set
                // in the flag it receives.
                detailString = DeserializeDetailString(reader, opt_detailstring_flag);

                if (reader.Position != position)
                {
                    throw new Exception("Not all Options read!");
                }
            }
        }

        detailString.Detail = detail;
        return detailString;
    }

    private static DetailString DeserializeDetailString(StarBinaryReader reader, int optionFlag)
    {
        var detailString = new DetailString();
        if ((optionFlag & DetailStringOption1) == DetailStringOption1)
        {
            detailString.Value = reader.ReadCString();
            detailString.Min = reader.ReadUInt16();
            detailString.Max = reader.ReadUInt16();
        }

        return detailString;
    }
}
