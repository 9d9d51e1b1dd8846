/*
 * Pairs a formula type with its formula text as a two-key MessagePack object;
 * ParameterDefinitionDto disposes it, and since it holds nothing further, Dispose just sets the
 * disposed flag.
 */
using System;

using MessagePack;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
public class FormulaDefinitionDto(FormulaType type, string formula)
{
    private bool disposed;

    [Key(0)]
    public readonly FormulaType Type = type;

    [Key(1)]
    public readonly string Formula = formula;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        disposed = true;
    }
}
