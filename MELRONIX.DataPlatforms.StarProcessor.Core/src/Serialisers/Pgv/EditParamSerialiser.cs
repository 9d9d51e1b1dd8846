/*
 * Reads an edit-parameter record whose version is a raw 32-bit value rather than an MFC class
 * header. Any version from 0x201 upward is read with one layout: measurement parameter, address,
 * max difference, two id objects, an optional IfData blob and a read-only state byte. The option
 * flags of the measurement parameter that was just read then decide whether a length-prefixed
 * block of option bytes follows, and that block is skipped.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Blobs;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of EditParams
/// </summary>
internal class EditParamSerialiser : IEditParamSerialiser
{
    /// <summary>
    /// 0x200 | 0x1 is 0x201 (513); the check is &gt;=, so any later schema number is read with this
    /// same layout.
    /// </summary>
    private const uint EditParamSchema4 = 0x200 | 0x1;
    /// <summary>
    /// Option bits tested on MeasParam.OptionsFlags; if either is set, an options block follows the
    /// record.
    /// </summary>
    private const uint ParamOptAsapReadOnlyData = 0x200;
    private const uint ParamOptPotAdjustable = 0x400;

    private readonly IIdObjectSerialiser idObjectSerialiser;
    private readonly IIfDataBlobSerialiser ifDataBlobSerialiser;
    private readonly IParamSerialiser paramSerialiser;

    public EditParamSerialiser(IParamSerialiser paramSerialiser, IIdObjectSerialiser idObjectSerialiser,
        IIfDataBlobSerialiser ifDataBlobSerialiser)
    {
        this.paramSerialiser = paramSerialiser;
        this.idObjectSerialiser = idObjectSerialiser;
        this.ifDataBlobSerialiser = ifDataBlobSerialiser;
    }

    public EditParam Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var editParam = new EditParam();

        // version
        var schema = reader.ReadUInt32();
        editParam.Schema = schema;

        if (schema >= EditParamSchema4)
        {
            editParam.MeasParam = paramSerialiser.Deserialise(reader, classReader, false, false);

            editParam.Address = reader.ReadUInt32();

            editParam.MaxDiff = reader.ReadDouble();

            editParam.RecordLayoutHolder = idObjectSerialiser.Deserialise(reader);

            editParam.StringHolder = idObjectSerialiser.Deserialise(reader);

            // if block
            editParam.IfDataBlob = ifDataBlobSerialiser.OptionalDeserialise(reader, classReader);

            // read optional fields if present
            editParam.UserReadOnlyDataState = (ReadOnlyDataState)reader.ReadByte();
            // Must come after MeasParam is read, because its flags decide whether more bytes
            // belong to this record.
            DeserialiseEditOptions(reader, editParam.MeasParam.OptionsFlags);
        }
        else
        {
            throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(EditParam)}");
        }

        return editParam;
    }

    /// <summary>
    /// Example: flags 0x400 give 0x400 &amp; 0x600 = 0x400, so a size is read; flags 0x100 give 0,
    /// so nothing is read. A size of zero reads nothing further.
    /// </summary>
    private static void DeserialiseEditOptions(StarBinaryReader reader, uint pdwOptionsFlags)
    {
        const uint readCompareDataFlag = ParamOptAsapReadOnlyData | ParamOptPotAdjustable;

        if ((pdwOptionsFlags & readCompareDataFlag) > 0)
        {
            var binSize = reader.ReadOptionsSize();

            if (binSize > 0)
            {
                // The expected position is the current position plus binSize; the option bytes are
                // skipped and the comparison below checks that exactly binSize bytes were consumed.
                var expectedPosition = reader.Position + binSize;

                // The bytes are thrown away; only the reader's position matters.
                reader.ReadBytes((int)binSize);

                if (reader.Position != expectedPosition)
                {
                    throw new Exception("Not all Options read!");
                }
            }
        }
    }
}
