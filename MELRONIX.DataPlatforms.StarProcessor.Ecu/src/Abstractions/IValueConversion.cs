using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;

/// <summary>
/// Defines a raw value conversion.
/// </summary>
public interface IValueConversion
{
    /// <summary>
    /// Gets the string formatter.
    /// </summary>
    string FormatString { get; }

    /// <summary>
    /// Gets the unique name for this conversion.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the engineering unit this conversion calculates.
    /// </summary>
    string Units { get; }

    /// <summary>
    /// Calculates the engineering unit.
    /// </summary>
    double Calculate(double data);

    /// <summary>
    /// Calculates the raw value from an engineering unit. Inverse operation of Calculate.
    /// </summary>
    double CalculateRaw(double data);

    /// <summary>
    /// Returns an independent conversion carrying the same definition.
    /// </summary>
    IValueConversion CreateCopy();
}
