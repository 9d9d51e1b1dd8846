namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Offsets;

/// <summary>
/// Each target's last sent GSN, by target name.
/// </summary>
public interface IOffsetStore : IDisposable
{
    /// <summary>
    /// The target's last sent GSN, 0 when none was stored.
    /// </summary>
    long Get(string target);

    void Set(string target, long gsn);

    void Flush();
}
