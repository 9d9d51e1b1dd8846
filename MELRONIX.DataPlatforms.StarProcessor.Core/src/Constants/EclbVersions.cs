/*
 * Two ushort version constants, 17 and 16, for parameter data.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Constants
{
    public static class EclbVersions
    {
        public const ushort Series500ElcbParameterVersion0 = 17;
        public const ushort Star2ElcbParameterVersion0 = 16;
    }
}
