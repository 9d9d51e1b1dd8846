using System.Diagnostics.CodeAnalysis;

using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Info contained in a validated row packet.
/// </summary>
[ExcludeFromCodeCoverage]
public class RowSampleWordsExtractionInfo : IDisposable
{
    /// <summary>
    /// High order byte of the word pointing at the data.
    /// </summary>
    public readonly byte HighByte;

    /// <summary>
    /// Index into the buffer where the words are located for the parameter.
    /// </summary>
    public readonly uint ExtractionIndex;

    /// <summary>
    /// Number of words used for the parameter.
    /// </summary>
    public readonly byte ExtractionLength;

    /// <summary>
    /// Calculation info of the parameter being validated.
    /// </summary>
    public readonly ParameterCalcInfo ParameterCalcInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="RowSampleWordsExtractionInfo"/> class.
    /// </summary>
    /// <param name="parameterCalcInfo">a reference to the calc info for the parameter being validated.</param>
    /// <param name="extractionIndex">the index into the buffer the word data lives. </param>
    /// <param name="extractionLength">the number of words the parameter is made of.</param>
    public RowSampleWordsExtractionInfo(ParameterCalcInfo parameterCalcInfo, uint extractionIndex, byte extractionLength)
    {
        // Copied once from the calc info. The calc info itself is kept by reference below.
        HighByte = parameterCalcInfo.HighByte;
        ExtractionIndex = extractionIndex;
        // Held as a byte, so one parameter spans at most 255 words.
        ExtractionLength = extractionLength;
        ParameterCalcInfo = parameterCalcInfo;
    }

    /// <summary>
    /// Dispose owns nothing in this type. It only records the call and leaves the calc info
    /// untouched.
    /// </summary>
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
        if (disposed)
        {
            return;
        }

        disposed = true;
    }
}
