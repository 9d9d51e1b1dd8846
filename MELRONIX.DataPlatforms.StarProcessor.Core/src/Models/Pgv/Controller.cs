/*
 * Settings record for one controller. It holds the name, boot and application ids with their
 * response codes, a comms path and a programming method. It also holds the upload burst size,
 * flags for RAM use, ROM copying and error deletion, and a group of sensor offset, size, order,
 * zone and injector values.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class Controller
{
    public ushort BurstUploadSize { get; set; }

    public uint ProgMethod { get; set; }

    public bool ReadRam { get; set; }

    public SensorNodeType SensorNodeType { get; set; }

    public ushort BootControllerId { get; set; }

    public string Name { get; set; }

    public ushort BootResponseCode { get; set; }

    public bool RunFromRam { get; set; }

    public bool DeleteErrors { get; set; }

    public bool CopyRomToRam { get; set; }

    public ushort SensorOffset { get; set; }

    public ushort SensorSize { get; set; }

    public ushort SensorOrder { get; set; }

    public ushort SensorLeaveZone { get; set; }

    public bool SensorConfigBlock { get; set; }

    public ushort SensorInjectorSize { get; set; }

    public ushort AppControllerId { get; set; }

    public ushort AppResponseCode { get; set; }

    public ushort CommsPath { get; set; }
}
