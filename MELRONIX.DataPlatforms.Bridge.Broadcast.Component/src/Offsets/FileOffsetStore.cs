using System.Text.Json;
using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.Bridge.Broadcast.Component.Offsets;

/// <summary>
/// Keeps the offsets in memory and writes them as one JSON object to a file on every flush
/// interval and when disposed (at stop), replacing the file whole so a crash leaves the last one.
/// </summary>
public sealed class FileOffsetStore : IOffsetStore
{
    private readonly object sync = new();
    private readonly string path;
    private readonly ILogger logger;
    private readonly Dictionary<string, long> offsets;
    private readonly Timer timer;
    private bool dirty;

    public FileOffsetStore(string path, ILogger logger, TimeSpan flushInterval)
    {
        this.path = Path.GetFullPath(path);
        this.logger = logger;
        offsets = File.Exists(this.path)
            ? JsonSerializer.Deserialize<Dictionary<string, long>>(File.ReadAllText(this.path)) ?? new()
            : new();
        timer = new Timer(_ => Flush(), null, flushInterval, flushInterval);
    }

    public long Get(string target)
    {
        lock (sync) return offsets.GetValueOrDefault(target);
    }

    public void Set(string target, long gsn)
    {
        lock (sync)
        {
            offsets[target] = gsn;
            dirty = true;
        }
    }

    public void Flush()
    {
        lock (sync)
        {
            if (!dirty)
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(offsets));
                File.Move(path + ".tmp", path, true);
                dirty = false;
            }
            catch (IOException exception)
            {
                logger.Error($"Offsets could not be written to {path}: {exception.Message}");
            }
        }
    }

    public void Dispose()
    {
        timer.Dispose();
        Flush();
    }
}
