/*
 * Describes one ECU measurement parameter: scaling, range limits, logging and refresh rates, block
 * placement and display settings. BitOperation packs a shift amount into its low six bits and a
 * direction flag into bit 6, and BitShift and BitShiftDirection decode them.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

/// <summary>
/// Represents a single, complete measurement paramater within the ECU
/// NOTE: This is an internal tree structure <c>MeasParam</c>, and a public model for <c>EcuParameterDescriptions</c>. 
/// </summary>
public class MeasParam
{
    /// <summary>
    /// A left shift is simply the absence of the 0x40 flag, so its value is zero and it is never
    /// tested directly.
    /// </summary>
    private const byte BitOperationShiftLeft = 0;
    private const byte BitOperationShiftRight = 0x40;
    private const byte BitOperationShiftBitsMask = 0x3F;

    public double Accuracy { get; set; }

    public ushort ArraySize { get; set; }
    
    public byte BitOperation { get; set; }
    
    /// <summary>
    /// Masking with 0x3F keeps bits 0 to 5, so shifts range from 0 to 63; for example, 0x45 gives
    /// 5.
    /// </summary>
    public short BitShift => (short)(BitOperation & BitOperationShiftBitsMask);

    public ShiftDirection BitShiftDirection { 
            // Only bit 6 decides the direction, so 0x45 gives Right and 0x05 gives Left; bit 7 is
            // ignored by both properties.
            get { return (BitOperation & BitOperationShiftRight) == BitOperationShiftRight? ShiftDirection.Right: ShiftDirection.Left; } 
    }

    public uint BlockOffset { get; set; }

    public uint ChannelId { get; set; }

    public double DisplayValueOffset { get; set; }

    public uint ErrorMask { get; set; }

    public FuncIdent? FuncIdent { get; set; }

    public IdObject? IdObject { get; set; }

    public IfDataBlobKpTagSm? IfDataBlobKpTagSm { get; set; }

    public bool IsMinLogging { get; set; }

    public double LowerRangeLimit { get; set; }

    public uint MaxRefresh { get; set; }

    public ushort MaxRefreshScaling { get; set; }

    public uint MinLogging { get; set; }

    public ushort MinLoggingScaling { get; set; }

    public uint OptionsFlags { get; set; }
    
    public LimitType OverRangeLimit { get; set; }
    
    public Param? Param { get; set; }

    public uint ReadOnlyFlags { get; set; }

    public uint Resolution { get; set; }

    public uint Schema { get; set; }
    
    public uint TraceColour { get; set; }

    public TraceType TraceType { get; set; }

    public ParamType Type { get; set; }

    public LimitType UnderRangeLimit { get; set; }

    public string? Units { get; set; }

    public double UpperRangeLimit { get; set; }
}
