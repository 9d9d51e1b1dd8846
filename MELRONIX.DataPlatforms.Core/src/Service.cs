/*
 * Implements a lifecycle state machine that concrete services derive from, moving between
 * UnInitiated, Initiated, Running, Paused and Stopped. Each public transition checks the state
 * under a lock, runs a protected virtual hook for subclasses, then sets the new state and passes
 * the action name to the host's OnServiceStateChange so the host raises its matching event.
 * Initiate must come first, since it stores the host that later transitions report to. Every
 * transition runs synchronously and returns a completed task, and a call made in the wrong state
 * only logs a warning.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Abstractions.Services;

namespace MELRONIX.DataPlatforms.Core;

public abstract class Service : IService
{
    private readonly object initiationLock = new();
    private readonly object @lock = new();
    protected readonly ILogger Logger;

    protected Service(string name, ILogger logger)
    {
        Logger = logger;
        Name = name;
        State = ServiceState.UnInitiated;
        Id = System.Guid.NewGuid().ToString();
    }

    public IServicesHost? ServiceHost { get; private set; }

    public ServiceState State { get; private set; }

    public string Name { get; }

    public string Id { get; }

    /// <summary>
    /// Double-checked: the first test skips the lock once initiated, and the second, inside the
    /// lock, stops two racing callers from both running Initiating. State changes only after
    /// Initiating returns, so if the hook throws the service stays UnInitiated and a later call
    /// tries again.
    /// </summary>
    public Task Initiate(IServicesHost serviceHost)
    {
        if (State != ServiceState.UnInitiated) return Task.CompletedTask;
        lock (initiationLock)
        {
            if (State != ServiceState.UnInitiated) return Task.CompletedTask;
            Initiating();
            State = ServiceState.Initiated;
            ServiceHost = serviceHost;
            // Subscribed once, because the state check above blocks any second pass;
            // SetupAfterAllServiceInitiated then runs whenever the host raises
            // InitiateAllComplete.
            ServiceHost.InitiateAllComplete += ServiceHost_ServicesInitiationComplete;
            ServiceHost.OnServiceStateChange(this, "Initiate");
            SetupAfterServiceInitiated();
            return Task.CompletedTask;
        }
    }

    public Task Pause()
    {
        // The hook runs before the state changes, so if Pausing throws the service stays Running
        // and no host event is raised.
        lock (@lock)
        {
            if (State != ServiceState.Running)
            {
                Logger.Warning($"to pause the service ({GetType()})[{Name}], it should be in running state");
                return Task.CompletedTask;
            }
            
            Pausing();
            
            State = ServiceState.Paused;
            Logger.Info($"service ({GetType()})[{Name}] paused");
            ServiceHost?.OnServiceStateChange(this, "Pause");
            return Task.CompletedTask;
        }
    }

    public Task Restart()
    {
        lock (@lock)
        {
            if (State != ServiceState.Running)
            {
                Logger.Warning($"to restart the service ({GetType()})[{Name}], it should be in running state");
                return Task.CompletedTask;
            }

            // Restart requires Running and ends in Running; only the Restarting hook and the
            // Restart host event show that it happened.
            Restarting();

            State = ServiceState.Running;
            Logger.Info($"service ({GetType()})[{Name}] restarted");
            ServiceHost?.OnServiceStateChange(this, "Restart");
            return Task.CompletedTask;
        }
    }


    public Task Resume()
    {
        lock (@lock)
        {
            if (State != ServiceState.Paused)
            {
                Logger.Warning($"to resume the service ({GetType()})[{Name}], it should be in pause state");
                return Task.CompletedTask;
            }
            
            Resuming();
            
            State = ServiceState.Running;
            Logger.Info($"service ({GetType()})[{Name}] resumed");
            ServiceHost?.OnServiceStateChange(this, "Resume");
            return Task.CompletedTask;
        }
    }

    public Task Start()
    {
        lock (@lock)
        {
            if (State is not (ServiceState.Initiated or ServiceState.Stopped))
            {
                Logger.Warning(
                    $"to start the service ({GetType()})[{Name}], it should be in initiated or stopped state");
                return Task.CompletedTask;
            }

            Starting();

            State = ServiceState.Running;
            Logger.Info($"service ({GetType()})[{Name}] started");
            ServiceHost?.OnServiceStateChange(this, "Start");
            return Task.CompletedTask;
        }
    }

    public Task Stop()
    {
        lock (@lock)
        {
            if (State != ServiceState.Running)
            {
                Logger.Warning($"to stop the service ({GetType()})[{Name}], it should be in running state");
                return Task.CompletedTask;
            }
            
            Stopping();

            State = ServiceState.Stopped;
            Logger.Info($"service ({GetType()})[{Name}] stopped");
            ServiceHost?.OnServiceStateChange(this, "Stop");
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Runs from the host's InitiateAllComplete event, which InitiateAll raises after its loop has
    /// called Initiate on each service in its repository.
    /// </summary>
    protected virtual void SetupAfterAllServiceInitiated()
    {
    }

    protected virtual void SetupAfterServiceInitiated()
    {
    }

    protected virtual void Initiating()
    {
    }

    protected virtual void Starting()
    {
    }

    protected virtual void Stopping()
    {
    }

    protected virtual void Pausing()
    {
    }

    protected virtual void Restarting()
    {
    }

    protected virtual void Resuming()
    {
    }

    private void ServiceHost_ServicesInitiationComplete(object? sender, DateTime e)
    {
        SetupAfterAllServiceInitiated();
    }
}
