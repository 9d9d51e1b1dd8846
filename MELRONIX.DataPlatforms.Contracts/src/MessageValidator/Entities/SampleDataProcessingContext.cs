using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Contains the information for a processed <see href="SampleDataProcessingContext" />.
/// </summary>
[ExcludeFromCodeCoverage]
public class SampleDataProcessingContext : ISampleDataProcessingContext
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SampleDataProcessingContext" /> class.
    /// </summary>
    /// <param name="parameterCalcInfos"> the list of parameters validated. </param>
    public SampleDataProcessingContext(IReadOnlyList<ParameterCalcInfo> parameterCalcInfos)
    {
        // The list is kept by reference, not copied, so changes to the underlying collection show
        // through ParameterCalcInfos.
        ParameterCalcInfos = parameterCalcInfos;
    }

    /// <inheritdoc />
    public IReadOnlyList<ParameterCalcInfo> ParameterCalcInfos { get; }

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
        // Dispose releases nothing here. The calc infos are not disposed, and the call is only
        // recorded.
        if (disposed)
        {
            return;
        }

        disposed = true;
    }
}
