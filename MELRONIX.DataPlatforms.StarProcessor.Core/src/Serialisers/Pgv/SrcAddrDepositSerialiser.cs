/*
 * Reads a source address deposit: a class header followed by one element deposit. Schema 1 is the
 * only value accepted.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// SrcAddr Deposit Serialiser
/// </summary>
/// <seealso cref="ISrcAddrDepositSerialiser" />
internal class SrcAddrDepositSerialiser : ISrcAddrDepositSerialiser
{
    #region Constants

    private const ushort NumaxisptsdepositSchema1 = 1;

    #endregion

    #region Fields

    private readonly IElementDepositSerialiser elementDepositSerialiser;

    #endregion

    public SrcAddrDepositSerialiser(IElementDepositSerialiser elementDepositSerialiser)
    {
        this.elementDepositSerialiser = elementDepositSerialiser;
    }

    #region Implementation of ISrcAddrDepositSerialiser

    public SrcAddrDeposit Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var srcAddrDeposit = new SrcAddrDeposit();
        var classHeader    = classReader.DeserializeClass(reader);

        switch (classHeader.Schema)
        {
            case NumaxisptsdepositSchema1:
                // The element deposit is read with the reader only; it receives no class reader
                // and so reads no class header of its own.
                srcAddrDeposit.ElementDeposit = elementDepositSerialiser.Deserialise(reader);
                break;
            default: throw new NotSupportedException($"Schema {classHeader.Schema} is not supported for type {nameof(SrcAddrDeposit)}");
        }

        return srcAddrDeposit;
    }

    #endregion
}
