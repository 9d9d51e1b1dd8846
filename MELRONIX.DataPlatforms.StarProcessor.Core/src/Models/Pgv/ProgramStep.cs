/*
 * One programming step: a command with its subcode, controller name and id, zone, binary options,
 * delay, pause, repeat count and rate, and the OptDelCfg flag.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class ProgramStep
{
    public ushort BinOpts { get; set; }
    public string? Cntlr { get; set; }
    public ushort CntlrId { get; set; }
    public ProgramCommand Command { get; set; }
    public uint Delay { get; set; }
    public bool OptDelCfg { get; set; }
    public uint Pause { get; set; }
    public uint RepeatCount { get; set; }
    public uint RepeatRate { get; set; }
    public byte SubCode { get; set; }
    public ushort Zone { get; set; }
}
