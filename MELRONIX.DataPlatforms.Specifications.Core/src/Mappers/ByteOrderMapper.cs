using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;


/// <summary>
/// Translates processor byte-order values to the contract enumeration; values outside the three
/// known orders throw.
/// </summary>
public static class ByteOrderMapper
{
    /// <summary>
    /// Maps a source <see cref="StarProcessor.Core.Enumerations.ByteOrder"/> value to a <see cref="ByteOrder"/> value.
    /// </summary>
    /// <param name="source">The source <see cref="StarProcessor.Core.Enumerations.ByteOrder"/> value to map.</param>
    /// <returns>The corresponding <see cref="ByteOrder"/> value.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the provided source value does not have a matching <see cref="ByteOrder"/> value.</exception>
    public static ByteOrder Map(StarProcessor.Core.Enumerations.ByteOrder source) =>
        source switch
        {
            StarProcessor.Core.Enumerations.ByteOrder.LittleEndian => ByteOrder.LittleEndian,
            StarProcessor.Core.Enumerations.ByteOrder.BigEndian => ByteOrder.BigEndian,
            StarProcessor.Core.Enumerations.ByteOrder.Unknown => ByteOrder.Unknown,
            _ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
        };
}
