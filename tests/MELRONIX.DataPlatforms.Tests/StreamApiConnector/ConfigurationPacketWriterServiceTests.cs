#pragma warning disable CS0067 // the fake raises only the events the service subscribes to
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Factories;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Tests.StreamApiConnector;

public class ConfigurationPacketWriterServiceTests
{
    /// <summary>
    /// One fake plays notifier, config processor and handler, so the test both drives the events
    /// the service subscribes to and sees what it hands on.
    /// </summary>
    private sealed class Events : ISessionStateNotifier, IConfigPacketProcessor, IHandler<IReadOnlyList<IPacketDto>>
    {
        /// <summary>
        /// A blocking collection lets the test wait with a time-out for a handler call that may
        /// come from another thread.
        /// </summary>
        public readonly System.Collections.Concurrent.BlockingCollection<ConfigurationPacketDto> Handled = new();
        public event EventHandler<SessionStateChangeInfo>? SessionStarted;
        public event EventHandler<SessionStateChangeInfo>? SessionStopped, LiveStreamReceivingStarted, LiveStreamReceivingCompleted, LiveStreamProcessingStarted,
            LiveStreamProcessingCompleted, OffloadingReceivingStarted, OffloadingReceivingCompleted, OffloadingProcessingStarted, OffloadingProcessingCompleted;
        public event EventHandler<SessionCfgProcessedEventArgs>? ProcessedConfigWithRda;
        public event EventHandler<SessionCfgProcessingFailedEventArgs>? ConfigProcessingFailed;
        public event EventHandler<SessionPgvProcessingFailedEventArgs>? PgvProcessingFailed;
        public void OnStart(string dataSource, string sessionKey) => SessionStarted?.Invoke(this, new SessionStateChangeInfo(dataSource, sessionKey));
        public void Processed(string sessionKey, uint configId) => ProcessedConfigWithRda?.Invoke(this, new SessionCfgProcessedEventArgs(sessionKey,
            new CfgResultInfo(configId, new(), new(), new(), new(), [], [], new(), new())));
        /// <summary>
        /// Each hand-over must carry exactly one configuration packet; Single throws on any other
        /// count.
        /// </summary>
        public void Handle(IReadOnlyList<IPacketDto> obj) => Handled.Add((ConfigurationPacketDto)obj.Single());
        public void OnStop(string dataSource, string sessionKey) { }
        public void OnLiveStreamReceivingStarted(string dataSource, string sessionKey) { }
        public void OnLiveStreamReceivingCompleted(string dataSource, string sessionKey) { }
        public void OnLiveStreamProcessingStarted(string dataSource, string sessionKey) { }
        public void OnLiveStreamProcessingCompleted(string dataSource, string sessionKey) { }
        public void OnOffloadingReceivingStarted(string dataSource, string sessionKey) { }
        public void OnOffloadingReceivingCompleted(string dataSource, string sessionKey) { }
        public void OnOffloadingProcessingStarted(string dataSource, string sessionKey) { }
        public void OnOffloadingProcessingCompleted(string dataSource, string sessionKey) { }
    }

    [Fact]
    public void A_configuration_is_written_once_its_session_has_started()
    {
        var events = new Events();
        var conversions = new ConversionDefinitionDtoFactory();
        var dtoFactory = new ConfigurationPacketDtoFactory(new ParameterDefinitionDtoFactory(conversions), new EventDefinitionDtoFactory(conversions),
            new GroupDefinitionDtoFactory(), new VirtualDefinitionDtoFactory(conversions));
        // The instance is discarded; what the test exercises is its subscriptions to the fake's
        // events.
        _ = new ConfigurationPacketWriterService(new TestLogger(), events, dtoFactory, events, events);

        // A configuration processed before its session has started must not be written yet; 200 ms
        // is how long the test waits to be sure.
        events.Processed("session-1", 41);
        Assert.False(events.Handled.TryTake(out _, TimeSpan.FromMilliseconds(200)));
        events.OnStart("DS", "session-1");
        events.Processed("session-1", 42);

        // Config 41 came before the start and is still expected, and first, so it is held back,
        // not dropped; IDs come out as strings.
        foreach (var configId in new[] { "41", "42" })
        {
            Assert.True(events.Handled.TryTake(out var written, TimeSpan.FromSeconds(5)));
            // "DS" reaches the packet only through OnStart, since Processed carries just the
            // session key.
            Assert.Equal((configId, "session-1", "DS"), (written.ConfigId, written.SessionKey, written.DataSource));
        }
    }
}
