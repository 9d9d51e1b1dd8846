using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Contains the information for a processed <see href="ISynchroDataProcessingContext" />.
/// </summary>
[ExcludeFromCodeCoverage]
public class SynchroDataProcessingContext : ISynchroDataProcessingContext
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SynchroDataProcessingContext" /> class.
    /// </summary>
    /// <param name="parameterCalcInfo"> the synchro parameter that was succesfully validated. </param>
    /// <param name="ctrlrByteOrder"> the byte order this packet was transmitted in. </param>
    public SynchroDataProcessingContext(ParameterCalcInfo parameterCalcInfo, ByteOrder ctrlrByteOrder)
    {
        // Byte order the packet was transmitted in, kept apart from the byte order that the
        // parameter's own calc info defines.
        CtrlrByteOrder = ctrlrByteOrder;
        ParameterCalcInfo = parameterCalcInfo;
    }

    /// <inheritdoc />
    public ParameterCalcInfo ParameterCalcInfo { get; }

    /// <inheritdoc />
    public ByteOrder CtrlrByteOrder { get; }

    private bool disposed;

    /// <inheritdoc/>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose of the object.
    /// </summary>
    /// <param name="disposing">pass true to dispose.</param>
    protected virtual void Dispose(bool disposing)
    {
        // Dispose releases nothing here. The calc info is not disposed, so it stays usable after
        // this context ends.
        if (disposed)
        {
            return;
        }

        disposed = true;
    }
}
