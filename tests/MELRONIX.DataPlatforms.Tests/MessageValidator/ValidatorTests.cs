using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MELRONIX.DataPlatforms.Contracts.MessageValidator;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Factories;
using MELRONIX.DataPlatforms.Licence.Core.Repositories;
using MELRONIX.DataPlatforms.MessageValidator.Component;
using MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction;
using MELRONIX.DataPlatforms.MessageValidator.Component.Buffers;
using MELRONIX.DataPlatforms.MessageValidator.Component.Enums;
using MELRONIX.DataPlatforms.MessageValidator.PrometheusMetrics;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Configs;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options;
using MELRONIX.DataPlatforms.QuadDecoder.PrometheusMetrics;
using MELRONIX.DataPlatforms.Specifications.Core;
using MELRONIX.DataPlatforms.Tests.StarProcessor;
using MELRONIX.DataPlatforms.Contracts.Specification;
using static MELRONIX.DataPlatforms.Tests.MessageValidator.TestEssentialsService;
using static MELRONIX.DataPlatforms.Tests.QuadDecoder.QuadBuilder;
using static MELRONIX.DataPlatforms.Tests.TestHelpers;

namespace MELRONIX.DataPlatforms.Tests.MessageValidator;

/// <summary>
/// Decoded quads of one session go through the validator as the bridge joins them.
/// </summary>
public class ValidatorTests
{
    private const uint ConfigId = 0x00C0FFEE;
    /// <summary>
    /// This is the checksum given to a PGV version that has none, as the second test expects.
    /// </summary>
    private const string FallbackChecksum = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";

    /// <summary>
    /// The tests poll this queue with WaitFor while blocks are still being added, hence the
    /// concurrent queue.
    /// </summary>
    private sealed class Handler : IValidatedMessageBlockInfoHandler
    {
        public ConcurrentQueue<IValidatedMessageBlockInfo> Blocks { get; } = new();

        public void Handle(IReadOnlyList<IValidatedMessageBlockInfo> validatedMessageBlockInfos)
        {
            foreach (var block in validatedMessageBlockInfos) Blocks.Enqueue(block);
        }
    }

    /// <summary>
    /// This hands decoded blocks straight to the validator.
    /// </summary>
    private sealed class ToValidator(IValidatorService validator) : IMessageBlockInfoHandler
    {
        public void Handle(IReadOnlyList<IMessageBlockInfo> messageBlockInfos) => validator.Validate(messageBlockInfos);
    }

    /// <summary>
    /// The config has a CANP parameter at 0x100 and an ENG parameter at 0x200, plus one ENG event
    /// and one ENG PGV.
    /// </summary>
    private static readonly TestEssentialsService TestEssentials = new(ConfigId,
        [Parameter("CANP", 0x50, 1, 0x0AA, 0x100), Parameter("ENG", 0x42, 7, 0x123, 0x200)],
        [Event("ENG", 0x42, 7, 0x21)],
        [new PgvHeaderInfo(0x42, "ENG", 7, 1, false, null!, "", 1)]);

    /// <summary>Builds the validator as a host does and returns a way to send data buffers of the session through the decoder.</summary>
    private static (MessageValidatorComponent, Handler, ConcurrentQueue<CfgResultInfo>, Action<DataBuffer[]>) Build(
        string session, IRdaValidatorFactory rdaValidatorFactory, ISessionBasedEssentialsService essentials)
    {
        var logger = new TestLogger();
        var handler = new Handler();
        var component = new MessageValidatorComponent(logger, essentials,
            new PulFilesRdaSettingsLoader(logger, ["", "pul"], rdaValidatorFactory), handler, new MessageValidatorMetricUpdater(), 1);
        var configs = new ConcurrentQueue<CfgResultInfo>();
        // Every published configuration is kept, newest last.
        component.ConfigPacketProcessor.ProcessedConfigWithRda += (_, e) => configs.Enqueue(e.CfgResultInfo);
        var decoder = new DataBufferHandlerFactory().Create(new DataBufferHandlerFactoryOption(new QuadDecodingConfig(BatchDecodingLevel.None), logger,
            new ToValidator(component.ValidatorServiceFactory.Create()), new QuadDecoderMetricUpdater()));
        return (component, handler, configs, buffers =>
        {
            // Every buffer is stamped with the session key before the decoder handles it.
            foreach (var buffer in buffers) buffer.SessionKey = session;
            decoder.Handle(buffers);
        });
    }

    private static IEnumerable<ushort> PeriodicIds(Handler handler) =>
        handler.Blocks.OfType<ValidatedPeriodicPacketInfo>().Select(p => p.PeriodicTelemetryPacketInfo.PeriodicHeaderInfo.BlockIdInfo.ParamId);

    [Fact]
    public void With_the_stand_in_CANP_data_and_events_pass_and_other_parameters_wait_and_are_purged_at_stop()
    {
        // With this RDA validator factory, only CANP periodic data goes through; ENG's periodic
        // data waits.
        var (component, handler, configs, send) = Build("refused", new RdaValidatorFactory(), TestEssentials);
        send([StartOfSession(),
            Wrap(StatsQuad(ConfigId, 3, LapTriggerSourceType.PitLaneLapTrigger, (2UL << 32) + 5),
                PgvIdQuad(0x42, 7, 0xA, 0xB, 0xC, 0xD, 0x1, 0x2, 0x3, 0x4),
                PeriodicQuad(0x0AA, FrequencyCode.OneHz, 1, 2, 0x1111),
                PeriodicQuad(0x123, FrequencyCode.OneHz, 2, 2, 0x2222),
                EventQuad((7, 0x21, [1, 2, 3]), (8, 0x21, [4, 5, 6]))),
            EndOfSession()]);

        WaitFor(() => handler.Blocks.OfType<ValidatedEventPacketInfo>().Count() == 2 && handler.Blocks.OfType<ValidatedLapPacketInfo>().Any()
            && handler.Blocks.OfType<ValidatedEndOfSessionInfo>().Any(), "events, lap and end of session");
        // The start of session must come out before anything else.
        Assert.IsType<ValidatedStartOfSessionInfo>(handler.Blocks.First());
        Assert.Equal([(ushort)0x0AA], PeriodicIds(handler));
        // The lap number is the 3 given to the stats quad.
        Assert.Equal(3, Assert.Single(handler.Blocks.OfType<ValidatedLapPacketInfo>()).LapPacketInfo.LapInfo.LastLapNumber);

        // After the 1 s wait the configuration is published with the locked parameters removed.
        WaitFor(() => !configs.IsEmpty, "the configuration with RDA");
        var config = configs.Last();
        // Only the CANP parameter at 0x100 is left; its identifier "PAA:CANP" comes from
        // TestEssentialsService.Parameter.
        Assert.Equal(["PAA:CANP"], config.RowInfo.Values.SelectMany(r => r.Values).SelectMany(p => p).Select(p => p.Identifier));
        // The ENG event is kept even though ENG's parameter was removed.
        Assert.Equal([(ushort)0x21], config.EventDescriptionInfo.Keys);

        // Stopping purges the waiting ENG periodic data and counts it by session and packet type.
        // Nothing is released, so only 0x0AA has come out.
        component.SessionStateNotifier.OnStop(DataSource, "refused");
        WaitFor(() => MetricsProvider.PurgedMessageCounter.GetAllLabelValues().Any(l => l[0] == "refused" && l[2] == "PeriodicTelemetryPacketInfo"),
            "the purge of the locked periodic data");
        Assert.Equal([(ushort)0x0AA], PeriodicIds(handler));
    }

    [Fact]
    public void With_the_specifications_service_and_an_unlocking_RDA_validator_a_version_without_checksum_gets_the_default_one()
    {
        // Each run uses its own temp folder, so files from other runs can't be picked up.
        var folder = Path.Combine(Path.GetTempPath(), "validator-" + Guid.NewGuid().ToString("N"));
        StarTestFiles.Write(folder);
        ISessionBasedEssentialsService essentials = new SessionBasedInMemoryEssentialsService(new EssentialServiceFactory(new TestLogger(), [folder], [folder]));
        // A probe session reads the configuration once to find the TableId of its only row
        // parameter. That id is used as the periodic id below.
        essentials.ProcessCfg("probe", StarTestFiles.ConfigId);
        var paramId = essentials.ProvideRowInfo("probe", StarTestFiles.ControllerId).Single().Value.Single().TableId!.Value;
        var unlocking = new UnlockingRdaValidatorFactory();
        var (_, handler, configs, send) = Build("unlocked", unlocking, essentials);

        send([StartOfSession(), Wrap(StatsQuad(StarTestFiles.ConfigId))]);
        WaitFor(() => !configs.IsEmpty, "the configuration with RDA");
        // The configuration has already been loaded, so the files can go.
        Directory.Delete(folder, true);

        // The RDA validator was asked once, with the fallback checksum and the app's id.
        Assert.Equal([(FallbackChecksum, (uint)StarTestFiles.AppId)], unlocking.UnlockLists);
        var config = configs.Last();
        Assert.Equal($"{StarTestFiles.MeasuredParameter}:{StarTestFiles.AppName}",
            config.RowInfo.Values.SelectMany(r => r.Values).SelectMany(p => p).Single().Identifier);
        Assert.Equal([StarTestFiles.VirtualParameter], config.VirtualParameterInfo.Keys);

        // The parameter's periodic data now passes and keeps its measured name.
        send([Wrap(PeriodicQuad(paramId, FrequencyCode.OneHz, 1, 2, 0x1111))]);
        WaitFor(() => PeriodicIds(handler).Any(), "the periodic data");
        Assert.Equal(StarTestFiles.MeasuredParameter,
            handler.Blocks.OfType<ValidatedPeriodicPacketInfo>().Single().ProcessingContext.ParameterCalcInfos.Single().Name);
    }

    /// <summary>
    /// This purges nothing, so held blocks leave the buffer only through Run or Cancel.
    /// </summary>
    private sealed class NoPurge : IInvalidDataPurgingStrategy
    {
        public void Purge(IBufferedMessageBlockInfo messageBlockInfos, DateTime startProcessingTime)
        {
        }
    }

    /// <summary>
    /// This holds one start-of-session block for the session under BufferReason.RdaNotFound.
    /// </summary>
    private static void Hold(RetryBuffer retry, string session) =>
        new BufferedMessageBlockInfo(retry, new StartOfSessionBlockInfo(DataSource, session, 1, 1, TimeSpan.Zero, false)).BufferToRetry(BufferReason.RdaNotFound);

    [Fact]
    public void A_session_stopped_while_another_session_replays_still_releases_its_held_blocks()
    {
        var retry = new RetryBuffer(new TestLogger(), new NoPurge(), new SessionStateNotifier(), null, null);
        var released = new ConcurrentQueue<IBufferedMessageBlockInfo>();
        retry.ItemReady += (_, e) => released.Enqueue(e);
        // 100 000 held blocks keep the replay of "replaying" busy while "stopped" is cancelled.
        // The stopped session's block must still be released without waiting for the other
        // session.
        for (var i = 0; i < 100_000; i++) Hold(retry, "replaying");
        Hold(retry, "stopped");

        retry.Run("replaying");
        retry.Cancel("stopped");

        WaitFor(() => released.Any(b => b.SessionKey == "stopped"), "the held block of the stopped session");
    }
}
