/*
 * Nine program commands numbered 0 to 8, with None at 0 as the default.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ProgramCommand
    {
        None,
        Enter,
        LeaveZone,
        Program,
        Pause,
        ParallelStart,
        ParallelStop,
        LockResource,
        ProgramTeamId
    }
}
