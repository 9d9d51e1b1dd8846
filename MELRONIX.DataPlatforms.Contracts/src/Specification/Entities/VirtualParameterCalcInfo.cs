/*
 * Describes a virtual parameter of an application: identifier, name, conversion, data type,
 * display format, range and warning limits, frequencies, groups and a Function string, with no
 * controller or address fields. JsonInclude marks each public readonly field so System.Text.Json
 * serialises it, since that serializer skips fields by default. Unlike ParameterCalcInfo, it has
 * no Guid Id field.
 */
using System.Text.Json.Serialization;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public class VirtualParameterCalcInfo
{
    [JsonInclude]
    public readonly string Identifier;
    [JsonInclude]
    public readonly string Name;

    [JsonInclude]
    public readonly string AppName;
    /// <summary>
    /// Conversion is typed as the IBaseConversionInfo interface, so System.Text.Json writes only
    /// that interface's members for it unless polymorphic serialisation is configured.
    /// </summary>
    [JsonInclude]
    public readonly IBaseConversionInfo Conversion;

    [JsonInclude]
    public readonly string Description;
    [JsonInclude]
    public readonly string[] Groups;
    [JsonInclude]
    public readonly string Units;
    [JsonInclude]
    public readonly DataType DataType;
    [JsonInclude]
    public readonly string FormatString;

    [JsonInclude]
    public readonly double MinValue;
    [JsonInclude]
    public readonly double MaxValue;
    [JsonInclude]
    public readonly double WarningMinValue;
    [JsonInclude]
    public readonly double WarningMaxValue;
    [JsonInclude]
    public readonly double[] Frequencies;
    [JsonInclude]
    public readonly bool IncludesRowData;
    [JsonInclude]
    public readonly bool IncludesSynchroData;

    /// <summary>
    /// Function is taken from the constructor here, whereas ParameterCalcInfo always keeps an empty
    /// Function.
    /// </summary>
    [JsonInclude]
    public readonly string Function;
    /// <summary>
    /// CreationTime is serialised, but the constructor sets it from DateTime.Now; no constructor
    /// parameter takes it.
    /// </summary>
    [JsonInclude]
    public readonly DateTime CreationTime;
    public VirtualParameterCalcInfo(string identifier, 
                                    string name,
                                    string appName,
                                    IBaseConversionInfo conversion,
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
                                    string function) 
    {
        Identifier = identifier;
        Name = name;
        AppName = appName;
        Conversion = conversion;
        Description = description;
        Groups = groups;
        Units = units;
        DataType = dataType;
        FormatString = formatString;
        MinValue = minValue;
        MaxValue = maxValue;
        WarningMinValue = warningMinValue;
        WarningMaxValue = warningMaxValue;
        Frequencies = frequencies;
        IncludesRowData = includesRowData;
        IncludesSynchroData = includesSynchroData;
        Function = function;

        CreationTime = DateTime.Now;
    }
    /// <summary>
    /// String output shows only Identifier.
    /// </summary>
    public override string ToString() => Identifier;

}
