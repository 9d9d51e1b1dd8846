/*
 * Holds one block of controller data: start address, length, byte order, controller number, a
 * references count and the data as 16-bit words.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class ControllerRowData
{
    /// <summary>
    /// Stores every argument as given. dataBuffer is an array, so the caller's array and DataBuffer
    /// are the same object, and later edits to either show in both.
    /// </summary>
    public ControllerRowData(uint address, ByteOrder byteOrder, byte controller, uint length, int references, ushort[] dataBuffer)
    {
        Address = address;
        ByteOrder = byteOrder;
        Controller = controller;
        Length = length;
        References = references;
        DataBuffer = dataBuffer;
    }

    public uint Address { get; set; }

    public ByteOrder ByteOrder { get; set; }

    public byte Controller { get; set; }

    public ushort[] DataBuffer { get; set; }

    public uint Length { get; set; }

    public int References { get; set; }
}
