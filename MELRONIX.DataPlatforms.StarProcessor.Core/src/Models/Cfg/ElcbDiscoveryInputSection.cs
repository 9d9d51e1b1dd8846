/*
 * Header, 16-bit parameter count and an array of input parameters.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ElcbDiscoveryInputSection
{
    public ElcbSectionHeader Header;

    public ushort NumberofParameters;

    public InputParameter[] Parameter;
}
