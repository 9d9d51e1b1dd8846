/*
 * Builds the XML form of a measurement parameter. Convert copies the type, name, identifier, data
 * type, conversion, expression and units, and two helpers build the Properties and Display
 * sub-elements with fixed numeric formats and substitutes for zero values. Optional flags then
 * blank the resolution, bit-shift and array-size fields in Display. The DefaultValue attributes
 * let the serialiser drop fields left at those values, and elements are written by Order value.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils.Xml;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

public class ParameterXml
{
    [DefaultValue("")]
    [XmlElement("Conversion", Order = 7)]
    public string? Conversion { get; set; }

    /// <summary>
    /// Serialised under the element name DataType.
    /// </summary>
    [XmlElement("DataType", Order = 6)]
    public string? DataTypeEnum { get; set; }

    [XmlElement("Display", Order = 9)]
    public ParameterDisplayProperties? Display { get; set; }

    [DefaultValue("")]
    [XmlElement("Expression", Order = 11)]
    public string? Expression { get; set; }

    [DefaultValue("")]
    [XmlElement("Group", Order = 4)]
    public string? Group { get; set; }

    [DefaultValue("")]
    [XmlElement("GroupDescription", Order = 5)]
    public string? GroupDescription { get; set; }

    [DefaultValue("")]
    [XmlElement("Identifier", Order = 3)]
    public string? Identifier { get; set; }

    [XmlElement("Name", Order = 2)]
    public string? Name { get; set; }

    [XmlElement("Properties", Order = 8)]
    public ParameterProperties? Properties { get; set; }

    [XmlElement("Type", Order = 1)]
    public string? Type { get; set; }

    [DefaultValue("")]
    [XmlElement("Units", Order = 10)]
    public string? Units { get; set; }

    /// <summary>
    /// Callers that pass no flags get Resolution 0, BitShift 0, an empty ShiftDirection and an
    /// empty ArraySize, and all of these match their DefaultValue, so they are omitted.
    /// </summary>
    public static ParameterXml Convert(MeasParam measParam, bool includeResolution = false, bool includeBitShiftInfo = false, bool includeArraySize = false)
    {
        // Identifier is kept only when it differs from the name, e.g. identifier "X" with name "X"
        // gives "" and the element is omitted. When Param is null, the name falls back to empty
        // and the data type to Unsigned16Bit.
        ParameterXml parameterXml = new()
        {
            Type = EnumUtils.ConvertToString(measParam.Type),
            Name = measParam.Param?.Name ?? string.Empty,
            Identifier = measParam.IdObject.Identifier != (measParam.Param?.Name ?? string.Empty) ? measParam.IdObject.Identifier : string.Empty,
            DataTypeEnum = EnumUtils.ConvertToString(measParam.Param?.DataType ?? DataType.Unsigned16Bit),
            Conversion = measParam.Param?.ConvHolder?.Identifier ?? string.Empty,
            Properties = CreateParameterProperties(measParam),
            Display = CreateParameterDisplayProperties(measParam),
            Expression = measParam.FuncIdent?.Expression ?? string.Empty,
            Units = measParam.Units
        };

        if (!includeResolution)
        {
            parameterXml.Display.Resolution = 0;
        }

        // Both shift fields are cleared together, so neither is written without the other.
        if (!includeBitShiftInfo)
        {
            parameterXml.Display.BitShift = 0;
            parameterXml.Display.ShiftDirection = string.Empty;
        }

        if (!includeArraySize)
        {
            parameterXml.Display.ArraySize = string.Empty;
        }

        return parameterXml;
    }

    private static ParameterProperties CreateParameterProperties(MeasParam measParam)
    {
        // Min and Max start as zero in six-decimal form, so they still have values when Param is
        // null. ReadOnlyFlags is zero-padded to eight digits, e.g. 5 becomes "00000005".
        ParameterProperties properties = new()
        {
            ReadOnlyFlags = measParam.ReadOnlyFlags.ToString("D8"), // Always 8 decimal digits
            Min = "0.000000", // 6 decimal digits
            Max = "0.000000" // 6 decimal digits
        };

        // With no Param, ByteOrder, Description, Format and BitMask stay null and are not written.
        if (measParam.Param == null)
        {
            return properties;
        }

        properties.ByteOrder = EnumUtils.ConvertToString(measParam.Param.ByteOrder);
        properties.Description = measParam.Param.Comment;
        properties.Format = measParam.Param.FormatOverride ?? string.Empty;
        properties.Min = measParam.Param.LowerPhysLimit.ToString("0.000000");
        properties.Max = measParam.Param.UpperPhysLimit.ToString("0.000000");
        // Eight uppercase hex digits, e.g. 255 becomes "0x000000FF".
        properties.BitMask = $"0x{measParam.Param.BitMask:X8}";

        return properties;
    }

    /// <summary>
    /// Replaces zero or sentinel values: MaxRefreshScaling 1000 becomes 0, an ErrorMask of 0
    /// becomes empty, a TraceColour of 0 becomes 0xFFFFFFFF, and zero under and over limits become
    /// Limit2 and Limit1. ArraySize is padded to four digits, e.g. 12 becomes "0012", and is empty
    /// unless positive. MinLogging is eight hex digits with no 0x prefix.
    /// </summary>
    private static ParameterDisplayProperties CreateParameterDisplayProperties(MeasParam measParam)
    {
        return new ParameterDisplayProperties
        {
            Resolution = measParam.Resolution,
            MaxRefreshScaling = measParam.MaxRefreshScaling == 1000 ? (ushort)0 : measParam.MaxRefreshScaling,
            MaxRefresh = measParam.MaxRefresh,
            ErrorMask = measParam.ErrorMask == 0 ? string.Empty : $"0x{measParam.ErrorMask:X8}",
            DisplayMax = measParam.UpperRangeLimit.ToString("0.000000"),
            DisplayMin = measParam.LowerRangeLimit.ToString("0.000000"),
            Colour = $"0x{(measParam.TraceColour == 0 ? 0xFFFFFFFF : measParam.TraceColour):X8}",
            Under = EnumUtils.ConvertToString(measParam.UnderRangeLimit == 0 ? LimitType.Limit2 : measParam.UnderRangeLimit),
            Over = EnumUtils.ConvertToString(measParam.OverRangeLimit == 0 ? LimitType.Limit1 : measParam.OverRangeLimit),
            ArraySize = measParam.ArraySize > 0 ? measParam.ArraySize.ToString("0000") : string.Empty,
            BitShift = measParam.BitShift,
            ShiftDirection = EnumUtils.ConvertToString(measParam.BitShiftDirection),
            DisplayOffset = measParam.DisplayValueOffset.ToString("0.000000"),
            MinLogScaling = measParam.MinLoggingScaling,
            MinLogging = measParam.MinLogging.ToString("X8"),
            MinLoggingEnabled = measParam.IsMinLogging
        };
    }
}

#region ParameterDisplayProperties Class
/// <summary>
/// Order values step by ten from Resolution at 0 to MinLoggingEnabled at 150. A member carrying
/// DefaultValue is skipped when it holds that value.
/// </summary>
public class ParameterDisplayProperties
{
    [DefaultValue("")]
    [XmlElement("ArraySize", Order = 110)]
    public string? ArraySize { get; set; }

    [DefaultValue(0)]
    [XmlElement("BitShift", Order = 90)]
    public short BitShift { get; set; }

    [XmlElement("Colour", Order = 60)]
    public string? Colour { get; set; }

    [XmlElement("DisplayMax", Order = 50)]
    public string? DisplayMax { get; set; }

    [XmlElement("DisplayMin", Order = 40)]
    public string? DisplayMin { get; set; }

    /// <summary>
    /// A zero offset, which the helper formats as "0.000000", equals this default and is left out.
    /// </summary>
    [DefaultValue("0.000000")]
    [XmlElement("DisplayOffset", Order = 120)]
    public string? DisplayOffset { get; set; }

    [DefaultValue("")]
    [XmlElement("ErrorMask", Order = 30)]
    public string? ErrorMask { get; set; }

    [DefaultValue(0)]
    [XmlElement("MaxRefresh", Order = 20)]
    public uint MaxRefresh { get; set; }

    [DefaultValue(0)]
    [XmlElement("MaxRefreshScaling", Order = 10)]
    public ushort MaxRefreshScaling { get; set; }

    [XmlElement("MinLogging", Order = 140)]
    public string? MinLogging { get; set; }

    [XmlElement("MinLoggingEnabled", Order = 150)]
    public bool MinLoggingEnabled { get; set; }

    /// <summary>
    /// Serialised as MinLoggingScaling, not under the property name.
    /// </summary>
    [XmlElement("MinLoggingScaling", Order = 130)]
    public ushort MinLogScaling { get; set; }

    [XmlElement("Over", Order = 80)]
    public string? Over { get; set; }

    [DefaultValue(0)]
    [XmlElement("Resolution", Order = 0)]
    public uint Resolution { get; set; }

    [DefaultValue("")]
    [XmlElement("ShiftDirection", Order = 100)]
    public string? ShiftDirection { get; set; }

    [XmlElement("Under", Order = 70)]
    public string? Under { get; set; }
}
#endregion

#region ParameterProperties Class
/// <summary>
/// Min has no DefaultValue, so it is written whenever it is non-null. Max and the other members are
/// dropped when they are empty.
/// </summary>
public class ParameterProperties
{
    [DefaultValue("")]
    [XmlElement("BitMask", Order = 6)]
    public string? BitMask { get; set; }

    [DefaultValue("")]
    [XmlElement("ByteOrder", Order = 2)]
    public string? ByteOrder { get; set; }

    [DefaultValue("")]
    [XmlElement("Description", Order = 1)]
    public string? Description { get; set; }

    [DefaultValue("")]
    [XmlElement("Format", Order = 3)]
    public string? Format { get; set; }

    [DefaultValue("")]
    [XmlElement("Max", Order = 5)]
    public string? Max { get; set; }

    [XmlElement("Min", Order = 4)]
    public string? Min { get; set; }

    [DefaultValue("")]
    [XmlElement("ReadOnlyFlags", Order = 7)]
    public string? ReadOnlyFlags { get; set; }
}
#endregion
