/*
 * Body contents: driver id, controller list and row data, data and program buffers as binary image
 * arrays, ECU parameter descriptions and a section count.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class PgvBody
{
    public uint AsapDriverId { get; set; }
    public ControllerList? ControllerList { get; set; }
    public ControllerRowData[]? ControllerRowData { get; set; }
    public BinaryImage[]? DataBuffer { get; set; }
    public EcuParameterDescriptions? ParamsDescription { get; set; }
    public BinaryImage[]? ProgramBufferData { get; set; }
    public uint SectionCount { get; set; }
}
