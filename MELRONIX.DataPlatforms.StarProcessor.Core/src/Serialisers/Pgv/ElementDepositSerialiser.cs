/*
 * Reads an element deposit that is versioned by a raw 32-bit schema, which must be 1, and holds a
 * position and a data type.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Class file for methods with collection of ElementDeposits
/// </summary>
internal class ElementDepositSerialiser : IElementDepositSerialiser
{

    private const ushort ElementdepositSchema1 = 0x0001;

    public ElementDeposit Deserialise(StarBinaryReader reader)
    {
        var elementDeposit = new ElementDeposit();

        // version
        var schema = reader.ReadUInt32();
        if (schema == ElementdepositSchema1)
        {
            elementDeposit.Position = reader.ReadUInt32();
            // The 32-bit value is cut to its low byte before the enum cast, so 0x00000105 becomes
            // 5.
            elementDeposit.DataType = (DataType)(byte)reader.ReadUInt32();
        }
        else
        {
            throw new NotSupportedException(
                $"Schema {schema} is not supported for type {nameof(ElementDeposit)}");
        }

        return elementDeposit;
    }
}
