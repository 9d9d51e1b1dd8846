/*
 * Builds a JSON-serializable, read-only description of one measured parameter from an ECU
 * parameter record. A derived class supplies the app name and ids, the conversion and the channel
 * list. The constructor copies values from the record's MeasParam, Param and IfDataBlobKpTagSm
 * parts and maps data type and byte order through the mappers. It also derives a 32-bit address,
 * an app-qualified identifier, a one-bit high-byte flag and a format string that falls back to the
 * conversion's own. All fields are readonly, so an instance never changes after construction.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities;

/// <summary>
/// Abstract, so an instance only comes from a subclass such as CanParameterInfo, whose constructor
/// arguments all pass through here.
/// </summary>
[ExcludeFromCodeCoverage]
public abstract class BaseParameterInfo
{
    // KpTagSm: Flags
    // The DataIndex of the node changed bit.
    // This equates to a little endian high byte.
    private const uint MeasurementHighByte = 1;

    /// <summary>
    /// Set once in the constructor by joining two 16-bit ident words into one value.
    /// </summary>
    [JsonInclude] public readonly uint Address;

    [JsonInclude] public readonly ushort AppId;
    [JsonInclude] public readonly ushort VersionId;

    [JsonInclude] public readonly string AppName;

    [JsonInclude] public readonly uint BitMask;
    [JsonInclude] public readonly short BitShift;

    [JsonInclude] public readonly ByteOrder ByteOrder;

    [JsonInclude] public readonly string ConfigFileName;

    [JsonInclude] public readonly byte ControllerId;

    [JsonInclude] public readonly IBaseConversionInfo Conversion;

    [JsonInclude] public readonly string ConversionFunctionName;

    [JsonInclude] public readonly DataType DataType;

    [JsonInclude] public readonly string Description;

    [JsonInclude] public readonly double DisplayValueOffset;

    [JsonInclude] public readonly string FormatOverride;

    [JsonInclude] public readonly byte HighByte;

    [JsonInclude] public readonly string Identifier;
    [JsonInclude] public readonly bool IncludesRowData;
    [JsonInclude] public readonly bool IncludesSynchroData;

    [JsonInclude] public readonly double MinValue;
    [JsonInclude] public readonly double MaxValue;
    [JsonInclude] public readonly string Name;

    [JsonInclude] public readonly string Units;

    [JsonInclude] public readonly double WarningMinValue;
    [JsonInclude] public readonly double WarningMaxValue;

    [JsonInclude] public readonly IReadOnlyList<ChannelInfo> ChannelInfos;

    protected BaseParameterInfo(string configFileName,
                                EcuParam ecuParam,
                                string appName,
                                ushort appId,
                                ushort versionId,
                                IBaseConversionInfo conversion,
                                IReadOnlyList<ChannelInfo> channelInfos)
    {
        ConfigFileName = configFileName;
        BitShift = ecuParam.MeasParam.BitShift;
        DisplayValueOffset = ecuParam.MeasParam.DisplayValueOffset;
        ConversionFunctionName = ecuParam.MeasParam.Param.ConvHolder.Identifier;
        // The record's data type and byte order go through Mappers, so these fields hold the
        // contract enumerations rather than the record's own types.
        DataType = Mappers.DataTypeMapper.Map(ecuParam.MeasParam.Param.DataType);
        ByteOrder = Mappers.ByteOrderMapper.Map(ecuParam.MeasParam.Param.ByteOrder);

        ControllerId = ecuParam.MeasParam.IfDataBlobKpTagSm.ControllerId;
        BitMask = (uint)ecuParam.MeasParam.Param.BitMask;
        // HIWORD fills the upper 16 bits and LOWORD the lower ones, e.g. HIWORD 0x0012 and LOWORD
        // 0x3456 give 0x00123456; casting to uint before the shift keeps the result unsigned.
        Address = ((uint)ecuParam.MeasParam.IfDataBlobKpTagSm.IdentHIWORD << 16) | (ecuParam.MeasParam.IfDataBlobKpTagSm.IdentLOWORD);
        // The app name is appended, e.g. "Speed" in app "ABC" becomes "Speed:ABC", the same form
        // ParameterGroupMatrixFactory builds for CAN parameters.
        Identifier = $"{ecuParam.MeasParam.IdObject.Identifier}:{appName}";

        Name = ecuParam.MeasParam.Param.Name;

        AppName = appName;
        AppId = appId;
        VersionId = versionId;

        Conversion = conversion;

        // Only bit 0 of Flags survives the mask, so HighByte is 0 or 1, e.g. Flags 0x05 gives 1
        // and 0x04 gives 0.
        HighByte = (byte)(ecuParam.MeasParam.IfDataBlobKpTagSm.Flags & MeasurementHighByte);

        // Units, and FormatOverride below, read from conversion, so a null conversion throws here.
        Units = conversion.Units;

        Description = ecuParam.MeasParam.Param.Comment;

        // A null or empty override falls back to the conversion's format string; any other text is
        // used as given.
        FormatOverride = ecuParam.MeasParam.Param.FormatOverride != null && ecuParam.MeasParam.Param.FormatOverride != ""
                             ? ecuParam.MeasParam.Param.FormatOverride
                             : conversion.FormatString;

        MinValue = ecuParam.MeasParam.Param.LowerPhysLimit;
        MaxValue = ecuParam.MeasParam.Param.UpperPhysLimit;

        // The physical limits above become Min/MaxValue, while the record's range limits become
        // the warning band.
        WarningMinValue = ecuParam.MeasParam.LowerRangeLimit;
        WarningMaxValue = ecuParam.MeasParam.UpperRangeLimit;

        ChannelInfos = channelInfos;
    }
}
