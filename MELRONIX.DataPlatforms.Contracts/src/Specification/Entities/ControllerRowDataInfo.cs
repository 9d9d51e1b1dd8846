/*
 * Describes one controller's address range by StartAddress, EndAddress and byte order, and gives
 * each instance a fresh random Guid, so two infos built from identical arguments still have
 * different Ids.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class ControllerRowDataInfo
{
    public readonly ByteOrder ByteOrder;
    public readonly byte Controller;
    public readonly UInt32 EndAddress;
    public readonly UInt32 StartAddress;
    public readonly Guid Id;

    public ControllerRowDataInfo(byte controller, UInt32 startAddress, UInt32 endAddress, ByteOrder byteOrder)
    {
        Controller = controller;
        StartAddress = startAddress;
        EndAddress = endAddress;
        ByteOrder = byteOrder;
        Id = Guid.NewGuid();
    }
}
