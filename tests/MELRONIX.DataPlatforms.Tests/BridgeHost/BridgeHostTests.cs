using System.Net;
using System.Net.Sockets;
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using MAT.OCS.RDA.Event;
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
using Feed = MELRONIX.DataPlatforms.RemoteDataFeed.RemoteDataFeedService;
using ILogger = MELRONIX.DataPlatforms.Abstractions.Logging.ILogger;

namespace MELRONIX.DataPlatforms.Tests.BridgeHost;

/// <summary>
/// A session sent over the RemoteDataFeed on 127.0.0.1 through the bridge's own wiring, read back from the
/// Stream API stand-in's packet files.
/// </summary>
public class BridgeHostTests
{
    private const string DataSource = "car";
    private static readonly ushort[] Raw = [100, 120, 140];

    /// <summary>Unlocks every parameter and event of every application.</summary>
    private sealed class UnlockingRdaValidatorFactory : IRdaValidatorFactory, IRdaValidator
    {
        public event EventHandler<LogEvent>? LogRdaEvent;

        public IRdaValidator Create(string[] pulFilesSearchPaths) => this;

        public void AddUnlockList(string checksum, uint applicationId, uint ownerId)
        {
        }

        public RdaSettings GetRdaSettings(uint applicationId, string applicationName) =>
            new(applicationId, applicationName, ParametersRestrictionStatus.AllUnrestricted, EventsRestrictionStatus.AllUnrestricted, []);

        public void Dispose()
        {
        }
    }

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

    private static List<Packet> Read(string file)
    {
        var packets = new List<Packet>();
        if (!File.Exists(file)) return packets;
        using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        while (stream.Position < stream.Length) packets.Add(Packet.Parser.ParseDelimitedFrom(stream));
        return packets;
    }

    private static async Task WaitFor(Func<bool> condition, string what)
    {
        for (var end = DateTime.UtcNow.AddSeconds(20); !condition(); await Task.Delay(50))
        {
            Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task A_session_becomes_packets_and_periodic_data_only_where_the_RDA_unlocks_it(bool unlocked)
    {
        var folder = Path.Combine(Path.GetTempPath(), "bridge-" + Guid.NewGuid().ToString("N"));
        StarTestFiles.Write(folder);
        ISessionBasedEssentialsService essentials = new SessionBasedInMemoryEssentialsService(new EssentialServiceFactory(new TestLogger(), [folder], [folder]));
        essentials.ProcessCfg("probe", StarTestFiles.ConfigId);
        var paramId = essentials.ProvideRowInfo("probe", StarTestFiles.ControllerId).Single().Value.Single().TableId!.Value;

        Environment.SetEnvironmentVariable("RemoteDataFeedServer__ListenAddress", "127.0.0.1");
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
        if (unlocked) builder.Services.AddBridgeServices(config, new UnlockingRdaValidatorFactory());
        else builder.Services.AddBridgeServices(config);
        builder.Services.AddHostedService<BridgeHostedService>();
        using var host = builder.Build();
        await host.StartAsync();

        var client = new Feed.RemoteDataFeedServiceClient(GrpcChannel.ForAddress($"http://127.0.0.1:{port}"));
        var session = Guid.NewGuid().ToString();
        for (var end = DateTime.UtcNow.AddSeconds(10); ; await Task.Delay(100))
        {
            try
            {
                await client.InitialiseLicenceAsync(new InitialiseLicenceRequest { Licence = """{ "Owner": { "Id": 7, "Name": "Team" } }""" });
                break;
            }
            catch (RpcException e) when (e.StatusCode == StatusCode.Unavailable && DateTime.UtcNow < end)
            {
            }
        }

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
        var main = Path.Combine(config.StreamApi.OutputFolder, DataSource + ".packets");
        await WaitFor(() => Read(main).Any(p => p.Type == "Configuration"), "the configuration packet");
        await client.CloseSessionAsync(new CloseSessionRequest { SessionKey = session, TelemetryMessagesSent = 1 });
        await WaitFor(() => Read(main).LastOrDefault()?.Type == "StreamStopped", "the end of the session");
        await host.StopAsync();

        var packets = Read(main);
        Directory.Delete(folder, true);
        Assert.Contains(logger.Lines, line => line.StartsWith("WARN Licence refused"));
        Assert.Equal("StreamStarted", packets[0].Type);
        Assert.Equal("NewSession", packets[1].Type);
        Assert.All(packets, p => Assert.Equal(session, p.SessionKey));
        var types = packets.Select(p => p.Type).ToList();
        Assert.Contains("Configuration", types);
        Assert.Contains("RawCANData", types);
        Assert.Contains("Event", types);
        var periodic = packets.Where(p => p.Type == "PeriodicData").Select(p => PeriodicDataPacket.Parser.ParseFrom(p.Content)).ToList();
        if (!unlocked)
        {
            Assert.Empty(periodic);
            return;
        }

        Assert.Equal(Raw.Select(raw => raw * 0.5 - 10), Assert.Single(periodic).Columns.Single().DoubleSamples.Samples.Select(s => s.Value).Take(Raw.Length));
    }
}
