using System.Collections.Concurrent;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.Licence.Core.Abstractions;
using MELRONIX.DataPlatforms.Licence.Core.Entities;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Factories;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Configs;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options;
using MELRONIX.DataPlatforms.RemoteDataFeed;
using MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;
using ContractsRecordDataType = MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations.RecordDataType;

namespace MELRONIX.DataPlatforms.Bridge.Host;

/// <summary>
/// Receives the RemoteDataFeed server's events. Each session gets its own quad decoder (005); all sessions share
/// one validator (008), which keys its state by session: telemetry becomes DataBuffers, decoded blocks go to the
/// validator, whose validated blocks the shared handler converts (009) and writes (030). A licence goes to 001,
/// refused or saved.
/// </summary>
internal sealed class BridgeListener : IRemoteDatafeedServerListener
{
    private readonly ILogger logger;
    private readonly IDataBufferHandlerFactory dataBufferHandlerFactory;
    private readonly QuadDecodingConfig quadDecodingConfig;
    private readonly IQuadDecoderMetricsUpdater quadDecoderMetricsUpdater;
    private readonly IValidatorService validator;
    private readonly ISessionStateNotifier sessionStateNotifier;
    private readonly ISessionContext sessionContext;
    private readonly ILicenceFactory licenceFactory;
    private readonly ILicenceValidator licenceValidator;
    private readonly ILicenceSaver licenceSaver;
    private readonly ConcurrentDictionary<string, Session> sessions = new();

    public BridgeListener(
        ILogger logger,
        IDataBufferHandlerFactory dataBufferHandlerFactory,
        QuadDecodingConfig quadDecodingConfig,
        IQuadDecoderMetricsUpdater quadDecoderMetricsUpdater,
        IValidatorServiceFactory validatorServiceFactory,
        ISessionStateNotifier sessionStateNotifier,
        ISessionContext sessionContext,
        ILicenceFactory licenceFactory,
        ILicenceValidator licenceValidator,
        ILicenceSaver licenceSaver)
    {
        this.logger = logger;
        this.dataBufferHandlerFactory = dataBufferHandlerFactory;
        this.quadDecodingConfig = quadDecodingConfig;
        this.quadDecoderMetricsUpdater = quadDecoderMetricsUpdater;
        // One validator is created here and shared by all sessions' decoders.
        this.validator = validatorServiceFactory.Create();
        this.sessionStateNotifier = sessionStateNotifier;
        this.sessionContext = sessionContext;
        this.licenceFactory = licenceFactory;
        this.licenceValidator = licenceValidator;
        this.licenceSaver = licenceSaver;
    }

    public event EventHandler<ShutdownEventArgs>? ShutdownRequestedEventHandler;

    public void OnStarted() => logger.Info("RemoteDataFeed server starting.");

    public void OnHeartbeatReceived(HeartbeatEventArgs heartbeatData) => logger.Debug($"Heartbeat: {heartbeatData.Status}");

    public void OnInitialiseReceived(InitialiseEventArgs initialiseData) => logger.Info($"Client initialised with key {initialiseData.Key}");

    public void OnInitialiseLicenceReceived(InitialiseLicenceEventArgs licenceData)
    {
        try
        {
            // Any BusinessException from creating, validating or saving is logged as a refusal.
            // Other exceptions propagate to the caller.
            var licence = licenceFactory.Create(new LicenceOptions(licenceData.Licence, ""));
            var errors = licenceValidator.Validate(licence);
            if (errors.Count > 0)
            {
                // A licence with any validation error is never saved.
                logger.Warning($"Licence refused: {string.Join("; ", errors)}");
                return;
            }

            licenceSaver.Add(licence);
            logger.Info("Licence saved.");
        }
        catch (BusinessException ex)
        {
            logger.Warning($"Licence refused: {ex.Message}");
        }
    }

    public void OnSessionStarted(SessionStartedEventArgs eventData)
    {
        // The decoder is built before TryAdd. A duplicate start therefore builds one that is
        // simply discarded.
        var decoder = dataBufferHandlerFactory.Create(new DataBufferHandlerFactoryOption(quadDecodingConfig, logger,
            new ValidatingHandler(validator), quadDecoderMetricsUpdater));
        var session = new Session(eventData.DataSource, decoder);
        if (!sessions.TryAdd(eventData.SessionKey, session))
        {
            // On a duplicate start, the existing session keeps its decoder and package counter.
            // The active key is not changed and no start marker is sent.
            logger.Warning($"Session {eventData.SessionKey} has already started.");
            return;
        }

        // The active key for the session type is set only after the session is registered, and the
        // last session started wins.
        sessionContext.SetActiveKeyForType(eventData.SessionType, eventData.SessionKey);
        logger.Info($"Session {eventData.SessionKey} ({eventData.SessionType}) of {eventData.DataSource} started.");
        Handle(eventData.SessionKey, session, Marker(ContractsRecordDataType.StartOfSession));
    }

    public void OnTelemetryDataReceived(TelemetryDataReceivedEventArgs eventData)
    {
        // Telemetry for a key not yet started, or already stopped, is dropped.
        if (!sessions.TryGetValue(eventData.SessionKey, out var session))
        {
            logger.Warning($"Telemetry of session {eventData.SessionKey}, which has not started, is dropped.");
            return;
        }

        var holder = eventData.DataBufferHolder;
        Handle(eventData.SessionKey, session, new DataBuffer
        {
            Buffer = holder.Buffer.ToByteArray(),
            NumPackageStructs = holder.NumPackageStructs,
            PackageLeaderLength = holder.PackageLeaderLength,
            PackageDataLength = holder.PackageDataLength,
            PackageTrailerLength = holder.PackageTrailerLength,
            TotalDataLength = holder.TotalDataLength,
            RecordDataType = (ContractsRecordDataType)(int)holder.RecordDataType,
            TelemSyncHeader = holder.TelemSyncHeader
        });
        // A coverage cursor is sent only when positive. It follows its telemetry buffer with the
        // next package id, and its value is in the machine's byte order.
        if (eventData.CoverageCursorNs > 0)
        {
            var cursor = Marker(ContractsRecordDataType.CoverageCursor);
            cursor.Buffer = BitConverter.GetBytes(eventData.CoverageCursorNs);
            Handle(eventData.SessionKey, session, cursor);
        }
    }

    public void OnSessionStopped(SessionStoppedEventArgs eventData)
    {
        // Removal comes first, so telemetry arriving after this for the key is dropped. A second
        // stop only logs.
        if (!sessions.TryRemove(eventData.SessionKey, out var session))
        {
            logger.Warning($"Session {eventData.SessionKey}, which has not started, cannot stop.");
            return;
        }

        // The end marker is decoded before the notifier is told, so the session's last buffer is
        // the end marker.
        Handle(eventData.SessionKey, session, Marker(ContractsRecordDataType.EndOfSession));
        sessionStateNotifier.OnStop(session.DataSource, eventData.SessionKey);
        logger.Info($"Session {eventData.SessionKey} stopped after {eventData.TelemetryMessagesSent} telemetry messages.");
    }

    public void OnSessionIdentifierChanged(SessionIdentifierChangedEventArgs eventData) =>
        logger.Info($"Session {eventData.SessionKey} identifier: {eventData.SessionIdentifier}");

    public void OnSessionDetailsChanged(SessionDetailsChangedEventArgs eventData) =>
        logger.Info($"Session {eventData.SessionKey} details: {string.Join(", ", eventData.Details.Select(d => $"{d.SessionDetailName}={d.SessionDetailValue}"))}");

    public void OnAssociateSessionsUpdated(AssociateSessionsUpdatedEventArgs eventData) =>
        logger.Info($"Session {eventData.ChildSessionKey} associated with {eventData.ParentSessionKey} as {eventData.AssociateName}");

    public void OnShutdownRequested(ShutdownEventArgs eventData)
    {
        logger.Info($"Shutdown requested: {eventData.Reason}");
        // Subscribers run synchronously on the calling thread. In the hosted service this calls
        // StopApplication.
        ShutdownRequestedEventHandler?.Invoke(this, eventData);
    }

    /// <summary>
    /// Markers carry an empty buffer rather than null.
    /// </summary>
    private static DataBuffer Marker(ContractsRecordDataType type) => new() { RecordDataType = type, Buffer = [] };

    /// <summary>
    /// A session's buffers are decoded one at a time, in the order they came, each with the session's next
    /// package id.
    /// </summary>
    private static void Handle(string sessionKey, Session session, DataBuffer dataBuffer)
    {
        // Locking on the session serialises its buffers. Package ids therefore run 1, 2, 3 with no
        // gaps or repeats, and decoding is in arrival order.
        lock (session)
        {
            dataBuffer.SessionKey = sessionKey;
            dataBuffer.DataSource = session.DataSource;
            dataBuffer.PackageId = ++session.PackageId;
            // The timestamp is local time, taken when handled under the lock, not when the event
            // arrived.
            dataBuffer.TimestampEpoch = DateTimeOffset.Now;
            // The decoder runs inside the lock, so slow decoding holds up other events of the same
            // session.
            session.Decoder.Handle([dataBuffer]);
        }
    }

    private sealed class Session(string dataSource, IDataBufferHandler decoder)
    {
        public string DataSource { get; } = dataSource;
        public IDataBufferHandler Decoder { get; } = decoder;
        /// <summary>
        /// Starts at 0, so the start marker gets package id 1.
        /// </summary>
        public ulong PackageId { get; set; }
    }

    private sealed class ValidatingHandler(IValidatorService validator) : IMessageBlockInfoHandler
    {
        public void Handle(IReadOnlyList<IMessageBlockInfo> messageBlockInfos) => validator.Validate(messageBlockInfos);
    }
}
