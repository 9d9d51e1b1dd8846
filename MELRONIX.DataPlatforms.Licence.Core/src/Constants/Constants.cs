namespace MELRONIX.DataPlatforms.Licence.Core.Constants;

internal static class Constants
{
    /// <summary>
    /// Team id used when the team is not known; it equals ushort.MaxValue.
    /// </summary>
    internal const uint UnknownTeamId = 65535;
}
