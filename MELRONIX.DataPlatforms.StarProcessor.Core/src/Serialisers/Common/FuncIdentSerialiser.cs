/*
 * Reads a FuncIdent, accepting only versions 1 and 2. Version 1 has a function name before the
 * expression, and version 2 has the expression alone.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;

internal class FuncIdentSerialiser : IFuncIdentSerialiser
{
    private const ushort DaqFuncidentVer1 = 1;

    private const ushort DaqFuncidentVer2 = 2;

    public FuncIdent Deserialise(StarBinaryReader reader)
    {
        var funcIdent = new FuncIdent();
        var version = reader.ReadUInt16();
        if (version >= DaqFuncidentVer1 && version <= DaqFuncidentVer2)
        {
            // Only version 1 carries FuncName. For version 2 it stays at its default and only
            // Expression is read.
            if (version <= DaqFuncidentVer1)
            {
                funcIdent.FuncName = reader.ReadCString();
            }

            funcIdent.Expression = reader.ReadCString();
        }
        else
        {
            throw new NotSupportedException($"Handling of type {"FuncIdent"} version {version} is not supported.");
        }

        return funcIdent;
    }
}
