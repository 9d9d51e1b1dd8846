/*
 * Names, descriptions and group keys for three pseudo-applications: CAN parameters, virtual
 * parameters and input signals. ConfigExtensions adds the three app names to an application map
 * when the config has no real app by those names.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Constants;

public static class ParameterConstants
{
    public const string CanParametersAppDescription = "CAN Parameters";

    public const string CanParametersAppName = "CANP";
    public const string VirtualParametersAppDescription = "Virtual Parameters";
    public const string VirtualGroupKey = "VIRTUAL_PARAMETERS";
    public const string VirtualParametersAppName = "VIRT";

    public const string InputSignalParametersAppDescription = "Input Signals";
    public const string InputSignalParametersGroupKey = "INPUT_SIGNAL_PARAMETERS";
    public const string InputSignalParametersAppName = "INPUT";
}
