using System.Collections.Concurrent;
using MAT.OCS.RDA.Event;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.Streaming.OpenData;

namespace MELRONIX.DataPlatforms.Tests;

/// <summary>
/// What more than one test class uses: waiting for a condition, reading the Stream API stand-in's packet files
/// and an RDA validator that unlocks everything.
/// </summary>
internal static class TestHelpers
{
    public static void WaitFor(Func<bool> condition, string what)
    {
        var end = DateTime.UtcNow.AddSeconds(20);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
            Thread.Sleep(20);
        }
    }

    public static List<Packet> Read(string file)
    {
        var packets = new List<Packet>();
        if (!File.Exists(file)) return packets;
        using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        while (stream.Position < stream.Length) packets.Add(Packet.Parser.ParseDelimitedFrom(stream));
        return packets;
    }
}

/// <summary>Unlocks every parameter and event of every application, and records the unlock lists asked for.</summary>
internal sealed class UnlockingRdaValidatorFactory : IRdaValidatorFactory, IRdaValidator
{
    public ConcurrentQueue<(string Checksum, uint ApplicationId)> UnlockLists { get; } = new();

    public event EventHandler<LogEvent>? LogRdaEvent;

    public IRdaValidator Create(string[] pulFilesSearchPaths) => this;

    public void AddUnlockList(string checksum, uint applicationId, uint ownerId) => UnlockLists.Enqueue((checksum, applicationId));

    public RdaSettings GetRdaSettings(uint applicationId, string applicationName) =>
        new(applicationId, applicationName, ParametersRestrictionStatus.AllUnrestricted, EventsRestrictionStatus.AllUnrestricted, []);

    public void Dispose()
    {
    }
}
