/*
 * Holds the same fields as InputParameter, plus an application id and a controller id.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class OutputParameter
{
    public ushort AppId;
    public byte ControllerId;
    public string ParamName;
    public uint pwAddress;
    public ushort TypeLocation;
}
