/*
 * Wraps a RemoteDataFeedServer so that at most one server runs per service object, and relays its
 * events to a single listener. Start creates the server, subscribes a private handler to each of
 * its ten events, tells the listener it has started and then launches the server on the given port
 * on a thread-pool task. Each handler forwards its event arguments unchanged to the matching
 * listener method. Stop removes the subscriptions, stops the server and clears both fields so that
 * Start can run again.
 */
using MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector.Configs;
using MELRONIX.DataPlatforms.RemoteDataFeedServer;
using MELRONIX.DataPlatforms.RemoteDataFeedServer.Events;

namespace MELRONIX.DataPlatforms.Bridge.RemoteDataFeed.Connector;

/// <summary>
/// Provides functionality for managing the lifecycle of the Remote DataFeed.
/// </summary>
/// <remarks>
/// The <see cref="RemoteDataFeedService"/> class is a concrete implementation of the 
/// <see cref="IRemoteDataFeedService"/> interface. 
/// </remarks>
public sealed class RemoteDataFeedService : IRemoteDataFeedService
{
    /// <summary>
    /// Non-null only between a Start and the next Stop; null is how both methods tell that no
    /// server is running.
    /// </summary>
    private RemoteDataFeedServer.RemoteDataFeedServer? _instance;
    /// <summary>
    /// Static, so Start and Stop calls on every service object in the process share one lock and
    /// never run at the same time, even though each object has its own server field.
    /// </summary>
    private static readonly object StartLock = new();
    private IRemoteDatafeedServerListener? _remoteDatafeedServerListener;

    /// <summary>
    /// Starts the Remote DataFeed service.
    /// </summary>
    /// <param name="portNumber">The port to start listening on.</param>
    /// <param name="listener">The listener that handles events from the Remote DataFeed server.</param> 
    public void Start(int portNumber, IRemoteDatafeedServerListener listener)
    {
        lock (StartLock)
        {
            // A second Start while a server is running returns without effect, so its port and
            // listener are ignored.
            if (_instance is not null) return;

            _instance = new RemoteDataFeedServer.RemoteDataFeedServer();
            _remoteDatafeedServerListener = listener;
            _instance.Heartbeat += Instance_Heartbeat;
            _instance.SessionStarted += Instance_SessionStarted;
            _instance.SessionStopped += Instance_SessionStopped;
            _instance.TelemetryDataReceived += Instance_TelemetryDataReceived;
            _instance.SessionIdentifierChanged += Instance_SessionIdentifierChanged;
            _instance.AssociateSessionsUpdated += Instance_AssociateSessionsUpdated;
            _instance.SessionDetailsChanged += Instance_SessionDetailsChanged;
            _instance.Shutdown += Instance_Shutdown;
            _instance.Initialise += Instance_InitialiseReceived;
            _instance.InitialiseLicence += Instance_InitialiseLicenceReceived;

            // Runs before the server task is queued, so it marks that events are wired up, not
            // that the port is already listening.
            listener.OnStarted();

            // The task is discarded, so Start returns at once without waiting for the server to
            // start or seeing whether it succeeded.
            _ = Task.Run(() => _instance.Start(portNumber));
        }
    }

    /// <summary>
    /// Stops the Remote DataFeed service.
    /// </summary>
    public void Stop()
    {
        lock (StartLock)
        {
            if (_instance is null) return;

            // Handlers are removed before the server is stopped, so events raised while it shuts
            // down do not reach the listener.
            _instance.Heartbeat -= Instance_Heartbeat;
            _instance.SessionStarted -= Instance_SessionStarted;
            _instance.SessionStopped -= Instance_SessionStopped;
            _instance.TelemetryDataReceived -= Instance_TelemetryDataReceived;
            _instance.SessionIdentifierChanged -= Instance_SessionIdentifierChanged;
            _instance.AssociateSessionsUpdated -= Instance_AssociateSessionsUpdated;
            _instance.SessionDetailsChanged -= Instance_SessionDetailsChanged;
            _instance.Shutdown -= Instance_Shutdown;
            _instance.Initialise -= Instance_InitialiseReceived;
            _instance.InitialiseLicence -= Instance_InitialiseLicenceReceived;

            _instance.Stop();

            // Clearing both fields returns the service to its initial state, so a later Start
            // builds a fresh server.
            _remoteDatafeedServerListener = null;
            _instance = null;
        }
    }
    #region EventTriggers

    private void Instance_Heartbeat(object? sender, HeartbeatEventArgs e)
    {
        // These handlers run without the lock; the null check drops an event that arrives after
        // Stop has cleared the listener.
        _remoteDatafeedServerListener?.OnHeartbeatReceived(e);
    }

    private void Instance_Shutdown(object? sender, ShutdownEventArgs e)
    {
        _remoteDatafeedServerListener?.OnShutdownRequested(e);
    }

    private void Instance_SessionDetailsChanged(object? sender, SessionDetailsChangedEventArgs e)
    {
        _remoteDatafeedServerListener?.OnSessionDetailsChanged(e);
    }

    private void Instance_AssociateSessionsUpdated(object? sender, AssociateSessionsUpdatedEventArgs e)
    {
        _remoteDatafeedServerListener?.OnAssociateSessionsUpdated(e);
    }

    private void Instance_SessionIdentifierChanged(object? sender, SessionIdentifierChangedEventArgs e)
    {
        _remoteDatafeedServerListener?.OnSessionIdentifierChanged(e);
    }

    private void Instance_TelemetryDataReceived(object? sender, TelemetryDataReceivedEventArgs e)
    {
        _remoteDatafeedServerListener?.OnTelemetryDataReceived(e);
    }

    private void Instance_SessionStopped(object? sender, SessionStoppedEventArgs e)
    {
        _remoteDatafeedServerListener?.OnSessionStopped(e);
    }

    private void Instance_SessionStarted(object? sender, SessionStartedEventArgs e)
    {
        _remoteDatafeedServerListener?.OnSessionStarted(e);
    }

    private void Instance_InitialiseReceived(object? sender, InitialiseEventArgs e)
    {
        _remoteDatafeedServerListener?.OnInitialiseReceived(e);
    }

    private void Instance_InitialiseLicenceReceived(object? sender, InitialiseLicenceEventArgs e)
    {
        // Licence data is passed on as received; nothing is checked here.
        _remoteDatafeedServerListener?.OnInitialiseLicenceReceived(e);
    }

    #endregion
}
