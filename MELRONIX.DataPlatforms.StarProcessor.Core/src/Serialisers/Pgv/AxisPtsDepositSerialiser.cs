/*
 * Reads an axis points deposit record. After the class header is consumed through the shared
 * MfcClassReader, schema 1 reads the common element deposit through the injected serialiser. It
 * then reads two 32-bit values and casts them to IndexOrder and AddressType. Any other schema
 * throws NotSupportedException.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

/// <summary>
/// Handles serialisation for AxisPtsDeposit serialisable data
/// </summary>
internal class AxisPtsDepositSerialiser : IAxisPtsDepositSerialiser
{
    private const ushort AxisptsdepositSchema1 = 1;
    
    private readonly IElementDepositSerialiser elementDepositSerialiser;

    public AxisPtsDepositSerialiser(IElementDepositSerialiser elementDepositSerialiser)
    {
        this.elementDepositSerialiser = elementDepositSerialiser;
    }

    public AxisPtsDeposit Deserialise(StarBinaryReader reader, MfcClassReader classReader)
    {
        var axisPtsDeposit = new AxisPtsDeposit();

        // Deserialise the header before the actual axis points deposit data
        var header = classReader.DeserializeClass(reader);
        var schema = header.Schema;
  
        switch (schema)
        {
            case AxisptsdepositSchema1:
                // The element deposit serialiser takes only the binary reader, unlike the edit
                // parameter serialisers, which also take the class reader.
                axisPtsDeposit.ElementDeposit = this.elementDepositSerialiser.Deserialise(reader);
                // The casts do not check for a defined enumeration member, so an unknown number is
                // kept as it is.
                axisPtsDeposit.IndexOrder = (IndexOrder)reader.ReadUInt32();
                axisPtsDeposit.AddressType = (AddressType)reader.ReadUInt32();
                break;
            default:
                throw new NotSupportedException($"Schema {schema} is not supported for type {nameof(AxisPtsDeposit)}");
        }
        return axisPtsDeposit;
    }
}
