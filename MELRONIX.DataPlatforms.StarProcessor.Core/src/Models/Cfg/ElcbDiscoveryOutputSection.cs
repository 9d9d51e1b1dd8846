/*
 * Header, 16-bit parameter count and an array of output parameters.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ElcbDiscoveryOutputSection
{
    public ElcbSectionHeader Header;

    public ushort NumberofParameters;

    public OutputParameter[] Parameters;
}
