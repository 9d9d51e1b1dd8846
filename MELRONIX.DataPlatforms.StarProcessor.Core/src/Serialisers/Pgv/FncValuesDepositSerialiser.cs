/*
 * Reads a function-values deposit behind a class header of schema 1. It holds a nested element
 * deposit, which checks its own raw schema, followed by three 32-bit enum values for address type,
 * index mode and index order. Any other class schema throws NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of FncValuesDeposits
/// </summary>
internal class FncValuesDepositSerialiser : IFncValuesDepositSerialiser
{
    private const ushort FncvaluesdepositSchema1 = 0x0001;
    private readonly IElementDepositSerialiser elementDepositSerialiser;

    public FncValuesDepositSerialiser(IElementDepositSerialiser elementDepositSerialiser) =>
        this.elementDepositSerialiser = elementDepositSerialiser;

    public FncValuesDeposit Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var fncValuesDeposit = new FncValuesDeposit();

        // version
        var mfcClass = classReader.DeserializeClass(reader);
        var schema = mfcClass.Schema;
        if (schema == FncvaluesdepositSchema1)
        {
            fncValuesDeposit.ElementDeposit = elementDepositSerialiser.Deserialise(reader);
            // These enum casts do not check that the value is a defined member, so unknown values
            // pass through unchanged.
            fncValuesDeposit.AddressType = (AddressType)reader.ReadUInt32();
            fncValuesDeposit.IndexMode = (IndexMode)reader.ReadUInt32();
            fncValuesDeposit.IndexOrder = (IndexOrder)reader.ReadUInt32();
        }
        else
        {
            throw new NotSupportedException(
                $"Schema {schema} is not supported for type {nameof(FncValuesDeposit)}");
        }

        return fncValuesDeposit;
    }
}
