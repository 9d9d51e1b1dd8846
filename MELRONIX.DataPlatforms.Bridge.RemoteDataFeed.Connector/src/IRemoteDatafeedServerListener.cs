using MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

namespace MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector;

/// <summary>
/// Provides a contract for receiving events from the Remote DataFeed server.
/// </summary>
public interface IRemoteDatafeedServerListener
{
    /// <summary>
    /// Occurs when the session is shut down from the client.
    /// </summary> 
    event EventHandler<ShutdownEventArgs>? ShutdownRequestedEventHandler;

    /// <summary>
    /// Triggered when a heartbeat event is received with the associated event data.
    /// </summary>
    /// <param name="heartbeatData">The data associated with the heartbeat event.</param>
    void OnHeartbeatReceived(HeartbeatEventArgs heartbeatData);

    /// <summary>
    /// Triggered telemetry data is available with the associated event data.
    /// </summary>
    /// <param name="eventData">The session associated with the telemetry data.</param>
    void OnTelemetryDataReceived(TelemetryDataReceivedEventArgs eventData);

    /// <summary>
    /// Triggered when a new session is started with the specified event data.
    /// </summary>
    /// <param name="eventData">The event data containing details of the session that has started.</param>
    void OnSessionStarted(SessionStartedEventArgs eventData);

    /// <summary>
    /// Invoked when a session is stopped with the associated event data.
    /// </summary>
    /// <param name="eventData">The event data containing details of the session that has stopped.</param>
    void OnSessionStopped(SessionStoppedEventArgs eventData);

    /// <summary>
    /// Handles changes to the session identifier and processes the associated event data.
    /// </summary>
    /// <param name="eventData">The event data describing the session identifier change.</param>
    void OnSessionIdentifierChanged(SessionIdentifierChangedEventArgs eventData);

    /// <summary>
    /// Triggered when session details are changed with the associated event data.
    /// </summary>
    /// <param name="eventData">The event data describing the session details change.</param>
    void OnSessionDetailsChanged(SessionDetailsChangedEventArgs eventData);

    /// <summary>
    /// Triggered when associated sessions are updated.
    /// </summary>
    /// <param name="eventData">The event data containing information about the updated associated sessions.</param>
    void OnAssociateSessionsUpdated(AssociateSessionsUpdatedEventArgs eventData);

    /// <summary>
    /// Raised when the server reports a shutdown, and called under the same conditions as the other
    /// handlers: only between Start and Stop.
    /// </summary>
    void OnShutdownRequested(ShutdownEventArgs eventData);

    /// <summary>
    /// Handles the event when an initialisation event is received.
    /// </summary>
    /// <param name="initialiseData">The data associated with the initialisation event.</param>
    void OnInitialiseReceived(InitialiseEventArgs initialiseData);

    /// <summary>
    /// Handles the event when a licence initialisation event is received.
    /// </summary>
    /// <param name="licenceData">The event arguments containing the licence data received during initialisation.</param>
    void OnInitialiseLicenceReceived(InitialiseLicenceEventArgs licenceData);

    /// <summary>
    /// Triggered when remote datafeed server is started.
    /// </summary>
    void OnStarted();
}
