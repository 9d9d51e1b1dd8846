using System.Net;
using System.Net.Sockets;
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using MELRONIX.DataPlatforms.Bridge.Host;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.RemoteDataFeed;
using MELRONIX.DataPlatforms.Specifications.Core;
using MELRONIX.DataPlatforms.Tests.StarProcessor;
using MELRONIX.Streaming.OpenData;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using static MELRONIX.DataPlatforms.Tests.QuadDecoder.QuadBuilder;
using static MELRONIX.DataPlatforms.Tests.TestHelpers;
using Feed = MELRONIX.DataPlatforms.RemoteDataFeed.RemoteDataFeedService;
using ILogger = MELRONIX.DataPlatforms.Abstractions.Logging.ILogger;

namespace MELRONIX.DataPlatforms.Tests.BridgeHost;

/// <summary>
/// Sessions sent over the RemoteDataFeed on 127.0.0.1 through the bridge's own wiring, read back from the
/// Stream API stand-in's packet files.
/// </summary>
public class BridgeHostTests
{
    /// <summary>
    /// The packets file is named after this data source: car.packets in the output folder, as built
    /// in StartBridge's return value.
    /// </summary>
    private const string DataSource = "car";
    private static readonly ushort[] Raw = [100, 120, 140];

    private static RecordDataBufferHolder Holder(DataBuffer buffer) => new()
    {
        Buffer = ByteString.CopyFrom(buffer.Buffer),
        NumPackageStructs = buffer.NumPackageStructs,
        PackageLeaderLength = buffer.PackageLeaderLength,
        PackageDataLength = buffer.PackageDataLength,
        PackageTrailerLength = buffer.PackageTrailerLength,
        TotalDataLength = buffer.TotalDataLength,
        RecordDataType = (RecordDataType)(int)buffer.RecordDataType
    };

    /// <summary>
    /// Starts the bridge with its own wiring on a free port of 127.0.0.1, with the test CFG/PGV pair in a new folder,
    /// and sends it a licence (which the MAT.OCS stand-in refuses).
    /// </summary>
    private static async Task<(IHost Host, Feed.RemoteDataFeedServiceClient Client, string MainFile, TestLogger Logger, string Folder)> StartBridge(
        bool unlocked)
    {
        // Each call gets its own folder, so the theory cases and the other test share no CFG/PGV
        // files and no packet output.
        var folder = Path.Combine(Path.GetTempPath(), "bridge-" + Guid.NewGuid().ToString("N"));
        StarTestFiles.Write(folder);
        // This is process-wide and must be set before the host is built, because the server reads
        // it when it starts listening.
        Environment.SetEnvironmentVariable("RemoteDataFeedServer__ListenAddress", "127.0.0.1");
        // Binding to port 0 makes the OS choose a free port. The listener is stopped at once so
        // the bridge can bind that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var config = new BridgeConfig
        {
            RemoteDataFeed = new(port),
            CfgDirectoryPaths = [folder],
            PgvDirectoryPaths = [folder],
            PulFileSearchPaths = [folder],
            DefaultChecksumWaitInSeconds = 1,
            StreamApi = new StreamApiConfig { OutputFolder = Path.Combine(folder, "packets") }
        };
        var logger = new TestLogger();
        var builder = Host.CreateApplicationBuilder();
        builder.Services.AddSingleton<ILogger>(logger);
        // Only the unlocked case swaps in the unlocking RDA validator. The test asserts that
        // PeriodicData packets appear only then.
        if (unlocked) builder.Services.AddBridgeServices(config, new UnlockingRdaValidatorFactory());
        else builder.Services.AddBridgeServices(config);
        builder.Services.AddHostedService<BridgeHostedService>();
        var host = builder.Build();
        await host.StartAsync();

        var client = new Feed.RemoteDataFeedServiceClient(GrpcChannel.ForAddress($"http://127.0.0.1:{port}"));
        // StartAsync can return before the gRPC server accepts calls. Unavailable is retried every
        // 100 ms for up to 10 s, and any other error, or Unavailable after 10 s, ends the test.
        for (var end = DateTime.UtcNow.AddSeconds(10); ; await Task.Delay(100))
        {
            try
            {
                // The licence call doubles as the readiness probe. It returns even though the
                // licence is refused, and the refusal shows up only as the log line asserted
                // below.
                await client.InitialiseLicenceAsync(new InitialiseLicenceRequest { Licence = """{ "Owner": { "Id": 7, "Name": "Team" } }""" });
                break;
            }
            catch (RpcException e) when (e.StatusCode == StatusCode.Unavailable && DateTime.UtcNow < end)
            {
            }
        }

        return (host, client, Path.Combine(config.StreamApi.OutputFolder, DataSource + ".packets"), logger, folder);
    }

    private static bool Stopped(string mainFile, string session) =>
        Read(mainFile).Any(p => p.SessionKey == session && p.Type == "StreamStopped");

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Sessions_in_a_row_become_packets_with_one_configuration_each_and_periodic_data_only_where_the_RDA_unlocks_it(bool unlocked)
    {
        var (host, client, main, logger, folder) = await StartBridge(unlocked);
        // A separate essentials service reads the same folder to find the parameter's table id, so
        // the periodic quad uses an id the bridge can resolve.
        ISessionBasedEssentialsService essentials = new SessionBasedInMemoryEssentialsService(new EssentialServiceFactory(new TestLogger(), [folder], [folder]));
        essentials.ProcessCfg("probe", StarTestFiles.ConfigId);
        // Both Single calls throw unless the test CFG gives exactly one row with one entry for the
        // controller.
        var paramId = essentials.ProvideRowInfo("probe", StarTestFiles.ControllerId).Single().Value.Single().TableId!.Value;
        string[] sessions = [Guid.NewGuid().ToString(), Guid.NewGuid().ToString()];
        foreach (var session in sessions)
        {
            await client.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = session, SessionType = "live", DataSource = DataSource });
            await client.PublishTelemetryMessageAsync(new PublishTelemetryMessageRequest
            {
                SessionKey = session,
                DataBufferHolder = Holder(Wrap(
                    StatsQuad(StarTestFiles.ConfigId),
                    PgvIdQuad(StarTestFiles.AppId, StarTestFiles.ProgramId, 0xA, 0xB, 0xC, 0xD, 0x1, 0x2, 0x3, 0x4),
                    PeriodicQuad(paramId, FrequencyCode.OneHz, 1, 2, Raw),
                    Quad([
                        Telemetry(16, 0x0001, TelemetryPacketType.Can10, 3, 0, 0x0102), EventBlock(16, (7, StarTestFiles.EventId, [1, 2, 3]), (8, StarTestFiles.EventId, [4, 5, 6])),
                        Telemetry(16, 0x0002, TelemetryPacketType.Can10, 4, 0, 0x0304), EventBlock(16, (9, StarTestFiles.EventId, [7, 8, 9]), (10, StarTestFiles.EventId, [1, 1, 1]))])))
            });
            // Closing only after the configuration packet exists keeps the close from overtaking
            // the telemetry it follows.
            WaitFor(() => Read(main).Any(p => p.SessionKey == session && p.Type == "Configuration"), "the configuration packet");
            // This matches the single PublishTelemetryMessage call above.
            await client.CloseSessionAsync(new CloseSessionRequest { SessionKey = session, TelemetryMessagesSent = 1 });
            WaitFor(() => Stopped(main, session), "the end of the session");
        }

        // The file is read only after the host stops and is disposed, so nothing is still
        // appending to it.
        await host.StopAsync();
        host.Dispose();

        var all = Read(main);
        // The packet file lives inside the folder, so the folder is deleted only after the read.
        Directory.Delete(folder, true);
        Assert.Contains(logger.Lines, line => line.StartsWith("WARN Licence refused"));
        Assert.All(all, p => Assert.Contains(p.SessionKey, sessions));
        foreach (var session in sessions)
        {
            var packets = all.Where(p => p.SessionKey == session).ToList();
            // Every session opens with StreamStarted then NewSession, and StreamStopped is always
            // last.
            Assert.Equal("StreamStarted", packets[0].Type);
            Assert.Equal("NewSession", packets[1].Type);
            Assert.Equal("StreamStopped", packets[^1].Type);
            var types = packets.Select(p => p.Type).ToList();
            Assert.Single(types, "Configuration");
            Assert.Single(types, "StreamStopped");
            Assert.Contains("RawCANData", types);
            Assert.Contains("Event", types);
            var periodic = packets.Where(p => p.Type == "PeriodicData").Select(p => PeriodicDataPacket.Parser.ParseFrom(p.Content)).ToList();
            // Without the unlock, no PeriodicData is written at all, while CAN and event packets
            // still come through.
            if (!unlocked)
            {
                Assert.Empty(periodic);
                continue;
            }

            // Raw 100, 120, 140 become 40, 50, 60. Take limits the check to the three sent
            // samples.
            Assert.Equal(Raw.Select(raw => raw * 0.5 - 10), Assert.Single(periodic).Columns.Single().DoubleSamples.Samples.Select(s => s.Value).Take(Raw.Length));
        }
    }

    [Fact]
    public async Task A_session_with_an_empty_key_keeps_no_later_session_from_ending()
    {
        // The empty-key session is opened and closed first. The later session must still reach
        // StreamStopped.
        var (host, client, main, _, folder) = await StartBridge(false);
        var session = Guid.NewGuid().ToString();
        foreach (var key in new[] { "", session })
        {
            await client.InitialiseSessionAsync(new InitialiseSessionRequest { SessionKey = key, SessionType = "live", DataSource = DataSource });
            await client.CloseSessionAsync(new CloseSessionRequest { SessionKey = key });
        }

        WaitFor(() => Stopped(main, session), "the end of the later session");
        await host.StopAsync();
        host.Dispose();
        Directory.Delete(folder, true);
    }
}
