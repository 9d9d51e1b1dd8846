/*
 * Holds what is known about one parameter: its controller, address, bit shift, mask, high byte,
 * byte order and data type; its conversion object, function name, offset and optional table id;
 * its display settings and limits; its error definitions; and its groups. Every field is readonly,
 * and only LastErrorValue can be set after construction. Each instance gets a new random Guid and
 * the local time at which it was created.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities
{
    public class ParameterCalcInfo
    {
        public readonly uint Address;
        public readonly ushort AppId;
        public readonly ushort VersionId;
        public readonly string AppName;
        public readonly short BitShift;
        public readonly ByteOrder ByteOrder;
        /// <summary>
        /// CfgConfigId is a decimal, while CfgResultInfo.Id is a uint, so comparing the two needs a
        /// conversion.
        /// </summary>
        public readonly decimal CfgConfigId;
        public readonly byte ControllerId;
        public readonly IBaseConversionInfo Conversion;
        public readonly string ConversionFunctionName;
        public readonly DateTime CreationTime;
        public readonly uint DataBitMask;
        public readonly DataType DataType;
        public readonly string Description;
        public readonly IReadOnlyList<ErrorDefinitionsInfo> ErrorDefinitionInfos;
        public readonly string FormatString;
        public readonly double[] Frequencies;
        public readonly string[] Groups;
        public readonly byte HighByte;
        public readonly Guid Id;
        public readonly string Identifier;
        public readonly bool IncludesRowData;
        public readonly bool IncludesSynchroData;
        public readonly string Name;

        /// <summary>
        /// No constructor parameter sets Function, so every instance keeps this empty string;
        /// VirtualParameterCalcInfo, by contrast, takes Function from its constructor.
        /// </summary>
        public readonly string Function = string.Empty;

        public readonly double MinValue;
        public readonly double MaxValue;
        public readonly double Offset;
        /// <summary>
        /// TableId is nullable; null means no table id was given, which is distinct from table id
        /// 0.
        /// </summary>
        public readonly ushort? TableId;
        public readonly string Units;
        public readonly double WarningMinValue;
        public readonly double WarningMaxValue;

        public ParameterCalcInfo(decimal cfgConfigId,
                                 ushort appId,
                                 ushort versionId,
                                 string appName,
                                 byte controllerId,
                                 uint address,
                                 string identifier,
                                 short bitShift,
                                 uint dataBitMask,
                                 byte highByte,
                                 ByteOrder byteOrder,
                                 DataType dataType,
                                 string conversionFunctionName,
                                 double offset,
                                 ushort? tableId,
                                 IReadOnlyList<ErrorDefinitionsInfo> errorDefinitionInfos,
                                 IBaseConversionInfo conversion,
                                 string description,
                                 string formatString,
                                 double[] frequencies,
                                 string[] groups,
                                 string name,
                                 string units,
                                 double minValue,
                                 double maxValue,
                                 double warningMinValue,
                                 double warningMaxValue,
                                 bool includesRowData,
                                 bool includesSynchroData)
        {
            // Two instances built from identical arguments still get different Ids, so matching
            // them needs Identifier or other fields instead.
            Id = Guid.NewGuid();
            Conversion = conversion;
            Description = description;
            FormatString = formatString;
            Frequencies = frequencies;
            Groups = groups;
            Name = name;
            Units = units;
            // errorDefinitionInfos, frequencies and groups are stored by reference, so later
            // changes the caller makes to them show through these readonly fields.
            ErrorDefinitionInfos = errorDefinitionInfos;
            CfgConfigId = cfgConfigId;
            AppId = appId;
            VersionId = versionId;
            AppName = appName;
            ControllerId = controllerId;
            Address = address;
            Identifier = identifier;
            BitShift = bitShift;
            DataBitMask = dataBitMask;
            HighByte = highByte;
            ByteOrder = byteOrder;
            DataType = dataType;
            ConversionFunctionName = conversionFunctionName;
            Offset = offset;
            TableId = tableId;
            // DateTime.Now gives local time, taken when the constructor runs.
            CreationTime = DateTime.Now;
            // LastErrorValue starts at 0 and is the only writable member, so code sharing one
            // instance sees each other's updates.
            LastErrorValue = 0;
            MinValue = minValue;
            MaxValue = maxValue;
            WarningMinValue = warningMinValue;
            WarningMaxValue = warningMaxValue;
            IncludesRowData = includesRowData;
            IncludesSynchroData = includesSynchroData;
        }

        public uint LastErrorValue { get; set; }

        /// <summary>
        /// Logs and string interpolation show only Identifier.
        /// </summary>
        public override string ToString() => Identifier;

    }
}
