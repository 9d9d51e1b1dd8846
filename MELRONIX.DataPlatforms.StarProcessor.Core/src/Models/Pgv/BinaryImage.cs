/*
 * Describes one binary image: its hex blocks and byte order, controller start and end addresses,
 * image length and contents kind. It also holds code, data and data version identifiers,
 * controller ids, and loaded and modifiable values.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class BinaryImage
{
    public HexBlock[] Blocks { get; set; }

    public ByteOrder ByteOrder { get; set; }

    public uint CntlrEndHexAddr { get; set; }

    public uint CntlrStartHexAddr { get; set; }

    public ImageContents Contents { get; set; }

    public ControllerCodeId ControllerCodeId { get; set; }

    public DataId ControllerDataId { get; set; }

    public string[] ControllerIds { get; set; }

    public DataId DataVersionId { get; set; }

    public uint ImageLength { get; set; }

    public bool Loaded { get; set; }

    public byte Modifiable { get; set; }

    public uint ProgramVersionId { get; set; }
}
