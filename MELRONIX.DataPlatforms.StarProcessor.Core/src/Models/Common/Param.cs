/*
 * Describes a parameter's layout and presentation: bit mask, byte order and data type, a
 * conversion holder, physical limits, unit settings, lock level, runtime visibility and several
 * flag words.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class Param
{
    public ulong BitMask { get; set; }

    public ByteOrder ByteOrder { get; set; }

    public string Comment { get; set; }

    /// <summary>
    /// Declared non-nullable but has no initialiser, so it stays null until assigned.
    /// </summary>
    public IdObject ConvHolder { get; set; }

    public DataType DataType { get; set; }

    public string FormatOverride { get; set; }

    public bool HiddenAtRuntime { get; set; }

    public RDALockLevel LockLevel { get; set; }

    public double LowerPhysLimit { get; set; }

    public string Name { get; set; }

    public uint OptionsFlags { get; set; }

    public uint ReadOnlyFlags { get; set; }

    public string ReqTempUnit { get; set; }

    public uint StoreOptionsFlags { get; set; }

    public double UnitFactor { get; set; }

    public string UnitGroup { get; set; }

    public double UpperPhysLimit { get; set; }

    public uint UserModifiedFlags { get; set; }
}
