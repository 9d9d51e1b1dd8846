using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Abstractions.Logging;

namespace MELRONIX.DataPlatforms.Tests;

/// <summary>
/// Keeps every line logged, so a test can read what the code reported.
/// </summary>
public sealed class TestLogger : ILogger
{
    public ConcurrentQueue<string> Lines { get; } = new();

    public void Debug(string message) => Lines.Enqueue("DEBUG " + message);

    public void Info(string message) => Lines.Enqueue("INFO " + message);

    public void Warning(string message) => Lines.Enqueue("WARN " + message);

    public void Error(string message) => Lines.Enqueue("ERROR " + message);
}
