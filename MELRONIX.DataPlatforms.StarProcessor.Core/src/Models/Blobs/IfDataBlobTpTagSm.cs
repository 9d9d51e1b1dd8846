/*
 * Holds a schema number and an array of per-controller entries.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

public class IfDataBlobTpTagSm
{
    public STTpCtrlrInfo[] CtrlrInfos { get; set; }
    public uint Schema { get; set; }
}

/// <summary>
/// Each entry gives byte order, offset, length, row id and message type.
/// </summary>
public class STTpCtrlrInfo
{
    public Enumerations.ByteOrder ByteOrder { get; set; }
    public uint Length { get; set; }
    public uint Offset { get; set; }
    public uint RowId { get; set; }
    public Enumerations.RowMsgType RowMsgType { get; set; }
}
