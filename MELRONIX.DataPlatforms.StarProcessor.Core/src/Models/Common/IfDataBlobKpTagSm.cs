/*
 * Holds a controller id byte, 32-bit flags, the heartbeat telemetry block's id, offset and type,
 * and an identifier stored as separate high and low 16-bit words.
 */
using System;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class IfDataBlobKpTagSm
{
    public byte ControllerId { get; set; }
    
    public uint Flags { get; set; }
    
    public byte HeartbeatTelemBlockID { get; set; }
    
    public byte HeartbeatTelemBlockOffset { get; set; }
    
    public AtlasBlockType HeartbeatTelemBlockType { get; set; }
    
    public ushort IdentHIWORD { get; set; }
    
    public ushort IdentLOWORD { get; set; }
}
