/*
 * Reads a deposit for the number of axis points: a class header of schema 1 that wraps a single
 * element deposit, which runs its own raw schema check, and any other class schema throws
 * NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of NumAxisPtsDeposits
/// </summary>
internal class NumAxisPtsDepositSerialiser : INumAxisPtsDepositSerialiser
{
    private const ushort NumAxisPtsDepositSchema1 = 0x0001;
    private readonly IElementDepositSerialiser elementDepositSerialiser;
    public NumAxisPtsDepositSerialiser(IElementDepositSerialiser elementDepositSerialiser) =>
        this.elementDepositSerialiser = elementDepositSerialiser;

    public NumAxisPtsDeposit Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var numAxisPtsDeposit = new NumAxisPtsDeposit();

        // version
        var mfcClass = classReader.DeserializeClass(reader);
        var schema = mfcClass.Schema;
        if (schema == NumAxisPtsDepositSchema1)
        {
            numAxisPtsDeposit.ElementDeposit = elementDepositSerialiser.Deserialise(reader);
        }
        else
        {
            throw new NotSupportedException(
                $"Schema {schema} is not supported for type {nameof(NumAxisPtsDeposit)}");
        }

        return numAxisPtsDeposit;
    }
}
