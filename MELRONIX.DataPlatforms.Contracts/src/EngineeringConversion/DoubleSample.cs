/*
 * Wraps one double value with a data status and an error flag for MessagePack under keys 0 to 2;
 * when omitted, the status defaults to DataStatus.Unspecified and the flag to false.
 */
using System;

using MessagePack;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
public class DoubleSample(double value, DataStatus dataStatus = DataStatus.Unspecified, bool isErrorState = false) : IDisposable
{
    private bool disposed;

    [Key(0)]
    public readonly double Value = value;

    [Key(1)]
    public readonly DataStatus DataStatus = dataStatus;

    /// <summary>
    /// The constructor argument isErrorState is stored under the name InErrorState.
    /// </summary>
    [Key(2)]
    public readonly bool InErrorState = isErrorState;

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
