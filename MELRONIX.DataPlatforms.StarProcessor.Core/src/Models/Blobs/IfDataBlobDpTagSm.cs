/*
 * A settable record of block type, byte order, config block, controller id strings, offset and
 * schema, with no validation.
 */
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

public class IfDataBlobDpTagSm
{
    public AtlasBlockType BlockType { get; set; }
    public ByteOrder ByteOrder { get; set; }
    public byte ConfigBlock { get; set; }
    public string[] CtrlrIds { get; set; }
    public uint Offset { get; set; }
    public uint Schema { get; set; }
}
