/*
 * Public fields holding a header, counts, offset, scaling, CRC and a ParameterInfo array.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ElcbParameterSection
{
    public ElcbSectionHeader Header;
    public ushort MaxParameters;
    public ushort Offset;
    public ParameterInfo[] Parameters;
    public ushort Scaling;
    public ushort SectionCRC;
}
