using System.Runtime.CompilerServices;

namespace MELRONIX.DataPlatforms.Tests;

internal static class TestSetup
{
    /// <summary>
    /// Many tests block pool threads while servers and buffers run beside them; a larger pool keeps
    /// connection handshakes within their time-outs when the whole suite runs in parallel.
    /// </summary>
    [ModuleInitializer]
    internal static void WidenThreadPool() => ThreadPool.SetMinThreads(64, 64);
}
