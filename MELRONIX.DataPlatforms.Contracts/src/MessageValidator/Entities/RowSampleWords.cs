using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

/// <summary>
/// Contains detailed extracted and validated raw sample words read from a device.
/// </summary>
public class RowSampleWords : IDisposable
{
    /// <summary>
    /// Get full calculation information of the parameter being validated.
    /// </summary>
    public readonly ParameterCalcInfo ParameterCalcInfo;

    /// <summary>
    /// Gets which byte order was used to create <see cref="Words"/>.
    /// </summary>
    public readonly ByteOrder BufferByteOrder;

    /// <summary>
    /// Gets the array of words being validated.
    /// </summary>
    public readonly Word[] Words;

    /// <summary>
    /// Gets the <see cref="DataType"/> of the data being validated.
    /// </summary>
    public readonly DataType DataType;

    /// <summary>
    /// Gets the <see cref="ByteOrder"/> that the parameter is defined as in the spec.
    /// </summary>
    public readonly ByteOrder ByteOrder;

    /// <summary>
    /// Gets the High order byte index of the word pointing at the data being validated.
    /// </summary>
    public readonly byte HighByte;

    /// <summary>
    /// Initializes a new instance of the <see cref="RowSampleWords"/> class.
    /// </summary>
    /// <param name="words">the words being validated.</param>
    /// <param name="bufferByteOrder">the byte order that the buffer of words is in.</param>
    /// <param name="parameterCalcInfo">a reference to the calc info for the parameter being validated.</param>
    public RowSampleWords(Word[] words, ByteOrder bufferByteOrder, ParameterCalcInfo parameterCalcInfo)
    {
        // Only a reference to the calc info is kept. DataType, ByteOrder and HighByte are copied
        // out of it once here, so they keep the values read at construction.
        ParameterCalcInfo = parameterCalcInfo;
        // The array is held, not copied, and its words are disposed with this object, so the
        // caller hands them over.
        Words = words;
        // This is the byte order of the buffer the words came from, stored apart from the
        // spec-defined ByteOrder copied below.
        BufferByteOrder = bufferByteOrder;
        DataType = parameterCalcInfo.DataType;
        ByteOrder = parameterCalcInfo.ByteOrder;
        HighByte = parameterCalcInfo.HighByte;
    }

    /// <summary>
    /// Set once Dispose has run, so a second call does not dispose the words again.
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

        if (disposing)
        {
            // A null Words array makes this loop throw.
            foreach (var word in Words)
            {
                word.Dispose();
            }
        }

        disposed = true;
    }
}
