/*
 * Decodes a 16-bit block type word: bit 15 marks compression, and bit 0 set gives the "20 word
 * wideband" type, otherwise "None".
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Extensions;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class BlockTypeInfo
{
    public bool Compressed => Value.IsBitSet(15);

    public string Type
    {
        get
        {
            if (Value.IsBitSet(0))
                return "20 word wideband";
            return "None";
        }
    }

    public ushort Value;
}
