/*
 * A plain record of a parameter name, an address and a type location.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class InputParameter
{
    public string ParamName;
    public uint pwAddress;
    public ushort TypeLocation;
}
