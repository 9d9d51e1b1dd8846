/*
 * Defines a parameter by identity, application, description, group names, units, data type and
 * format string, with value and warning limits, a frequency array, row and synchro data flags, and
 * one text conversion and one formula, serialized by MessagePack under keys 0 to 16.
 * ConfigurationPacketDto disposes each definition it holds, and this class in turn disposes its
 * conversion and formula.
 */
using System;

using MessagePack;

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

[MessagePackObject]
public class ParameterDefinitionDto(
    string identifier,
    string name,
    string applicationName,
    string description,
    string[] groups,
    string units,
    DataType dataType,
    string formatString,
    double minValue,
    double maxValue,
    double warningMinValue,
    double warningMaxValue,
    double[] frequencies,
    bool includesRowData,
    bool includesSynchroData,
    TextConversionDefinitionDto conversion,
    FormulaDefinitionDto formula)
{
    private bool disposed;

    [Key(0)]
    public readonly string Identifier = identifier;

    [Key(1)]
    public readonly string Name = name;

    [Key(2)]
    public readonly string ApplicationName = applicationName;

    [Key(3)]
    public readonly string Description = description;

    [Key(4)]
    public readonly string[] Groups = groups;

    [Key(5)]
    public readonly string Units = units;

    [Key(6)]
    public readonly DataType DataType = dataType;

    [Key(7)]
    public readonly string FormatString = formatString;

    /// <summary>
    /// The four limits are stored exactly as given, and this class enforces no ordering among them.
    /// </summary>
    [Key(8)]
    public readonly double MinValue = minValue;

    [Key(9)]
    public readonly double MaxValue = maxValue;

    [Key(10)]
    public readonly double WarningMinValue = warningMinValue;

    [Key(11)]
    public readonly double WarningMaxValue = warningMaxValue;

    [Key(12)]
    public readonly double[] Frequencies = frequencies;

    [Key(13)]
    public readonly bool IncludesRowData = includesRowData;

    [Key(14)]
    public readonly bool IncludesSynchroData = includesSynchroData;

    [Key(15)]
    public readonly TextConversionDefinitionDto Conversion = conversion;

    [Key(16)]
    public readonly FormulaDefinitionDto Formula = formula;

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

        // Both Conversion and Formula must be non-null; the conversion is disposed first, then the
        // formula, and each keeps its own disposed flag.
        Conversion.Dispose();
        Formula.Dispose();

        disposed = true;
    }
}
