/*
 * Header metadata: application set, build version and schema, comment and notes, ECU symbol, file
 * name, owner id, saving user and time, RDA support flag, program binary buffer and source file
 * description.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class PgvHeader
{
    public AppSet? AppSet { get; set; }
    public uint BuildVersion { get; set; }
    public string? Comment { get; set; }
    public string? EcuSymbol { get; set; }
    public string? FileName { get; set; }
    public string? Notes { get; set; }
    public ushort OwnerId { get; set; }
    public BinaryBuffer? ProgramBinaryBuffer { get; set; }
    public bool RdaSupported { get; set; }
    public string? SavedBy { get; set; }
    public DateTime SavedOn { get; set; }
    public uint Schema { get; set; }
    public SourceDescription? SourceDescription { get; set; }
}
