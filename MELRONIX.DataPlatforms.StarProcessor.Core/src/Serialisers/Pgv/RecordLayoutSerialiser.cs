/*
 * Reads a record layout: an id object followed by seven deposit descriptions, each read by its own
 * serialiser. The class schema must equal RecordlayoutSchema1, and any other value throws
 * NotSupportedException. The X and Y variants of each deposit share one serialiser and are read as
 * consecutive pairs, so swapping the assignments would put Y data into X fields.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using IIdObjectSerialiser = MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common.IIdObjectSerialiser;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Record Layout Serialiser
/// </summary>
/// <seealso cref="IRecordLayoutSerialiser" />
internal class RecordLayoutSerialiser : IRecordLayoutSerialiser
{
    #region Constants

    /// <summary>
    /// This is the only schema value accepted for a record layout.
    /// </summary>
    private const ushort RecordlayoutSchema1 = 256;

    #endregion

    #region Fields

    private readonly IAxisPtsDepositSerialiser  axisPtsDepositSerialiser;
    private readonly IFncValuesDepositSerialiser fncValuesDepositSerialiser;
    private readonly IIdObjectSerialiser                 idObjectSerialiser;
    private readonly INumAxisPtsDepositSerialiser numAxisPtsDepositSerialiser;
    private readonly ISrcAddrDepositSerialiser   srcAddrDepositSerialiser;

    #endregion

    public RecordLayoutSerialiser(IIdObjectSerialiser idObjectSerialiser, IFncValuesDepositSerialiser fncValuesDepositSerialiser, IAxisPtsDepositSerialiser axisPtsDepositSerialiser,
                                  INumAxisPtsDepositSerialiser numAxisPtsDepositSerialiser, ISrcAddrDepositSerialiser srcAddrDepositSerialiser)
    {
        this.idObjectSerialiser        = idObjectSerialiser;
        this.fncValuesDepositSerialiser = fncValuesDepositSerialiser;
        this.axisPtsDepositSerialiser    = axisPtsDepositSerialiser;
        this.numAxisPtsDepositSerialiser = numAxisPtsDepositSerialiser;
        this.srcAddrDepositSerialiser    = srcAddrDepositSerialiser;
    }

    #region Implementation of IRecordLayoutSerialiser

    public RecordLayout Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var recordLayout = new RecordLayout();
        var classHeader  = classReader.DeserializeClass(reader);

        switch (classHeader.Schema)
        {
            case RecordlayoutSchema1:
                // The id object is read with the reader alone, without a class header, so no
                // class-record state is involved.
                recordLayout.IdObject          = idObjectSerialiser.Deserialise(reader);
                recordLayout.FncValuesDeposit  = fncValuesDepositSerialiser.Deserialise(reader, classReader);
                // The fixed read order is function values, then the X and Y axis point deposits,
                // then the X and Y axis point counts, then the X and Y source addresses.
                recordLayout.AxisPtsDepositX   = axisPtsDepositSerialiser.Deserialise(reader, classReader);
                recordLayout.AxisPtsDepositY   = axisPtsDepositSerialiser.Deserialise(reader, classReader);
                recordLayout.NumAxisPtsDepositX = numAxisPtsDepositSerialiser.Deserialise(reader, classReader);
                recordLayout.NumAxisPtsDepositY = numAxisPtsDepositSerialiser.Deserialise(reader, classReader);
                recordLayout.SrcAddrDepositX   = srcAddrDepositSerialiser.Deserialise(reader, classReader);
                recordLayout.SrcAddrDepositY   = srcAddrDepositSerialiser.Deserialise(reader, classReader);
                break;
            default: throw new NotSupportedException($"Schema {classHeader.Schema} is not supported for type {nameof(RecordLayout)}");
        }

        return recordLayout;
    }

    #endregion
}
