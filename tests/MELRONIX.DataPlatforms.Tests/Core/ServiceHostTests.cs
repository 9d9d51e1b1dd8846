using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.Core;

namespace MELRONIX.DataPlatforms.Tests.Core;

public class ServiceHostTests
{
    /// <summary>
    /// Each lifecycle hook appends "name:hook" to the shared log. A test can then see which hooks
    /// ran and in what order across services.
    /// </summary>
    private sealed class RecordingService(string name, CallLog log) : Service(name, new TestLogger())
    {
        protected override void Starting() => log.Add(Name + ":start");

        protected override void Pausing() => log.Add(Name + ":pause");

        protected override void Resuming() => log.Add(Name + ":resume");

        protected override void Stopping() => log.Add(Name + ":stop");

        protected override void SetupAfterAllServiceInitiated() => log.Add(Name + ":all-initiated");
    }

    public sealed class CallLog : List<string>
    {
    }

    private sealed class TokenProvider : ICancellationTokenProvider
    {
        private readonly CancellationTokenSource source = new();

        public CancellationToken Provide() => source.Token;

        public void Cancel() => source.Cancel();
    }

    [Fact]
    public async Task Host_moves_every_service_through_its_states_and_raises_events()
    {
        var log = new CallLog();
        var repository = new ServiceRepository();
        var first = new RecordingService("a", log);
        var second = new RecordingService("b", log);
        repository.Add(first);
        repository.Add(second);
        var host = new ServiceHost(new TestLogger(), new TokenProvider(), repository);
        var events = new List<string>();
        host.ServicesStartedComplete += (_, s) => events.Add("started " + s.Name);
        host.ServicesPausedComplete += (_, s) => events.Add("paused " + s.Name);
        host.ServicesResumeComplete += (_, s) => events.Add("resumed " + s.Name);
        host.ServicesStoppedComplete += (_, s) => events.Add("stopped " + s.Name);

        // InitiateAll runs SetupAfterAllServiceInitiated for each service in the order the
        // services were added. It runs no other hook.
        await host.InitiateAll();
        Assert.All(host.AllServices, s => Assert.Equal(ServiceState.Initiated, s.State));
        Assert.Equal(["a:all-initiated", "b:all-initiated"], log);

        await host.StartAll();
        Assert.All(host.AllServices, s => Assert.Equal(ServiceState.Running, s.State));
        // Pausing by id touches only that service, so b stays Running.
        await host.Pause(first.Id);
        Assert.Equal(ServiceState.Paused, first.State);
        Assert.Equal(ServiceState.Running, second.State);
        // a is already Paused here, yet the event list below holds only one "paused a". So only
        // one of the two pause requests for a raises the event.
        await host.PauseAll();
        await host.ResumeAll();
        Assert.All(host.AllServices, s => Assert.Equal(ServiceState.Running, s.State));
        await host.StopAll();
        Assert.All(host.AllServices, s => Assert.Equal(ServiceState.Stopped, s.State));

        // Events follow the order in which the services were added to the repository.
        Assert.Equal(
            ["started a", "started b", "paused a", "paused b", "resumed a", "resumed b", "stopped a", "stopped b"],
            events);
    }

    [Fact]
    public async Task A_transition_from_the_wrong_state_changes_nothing()
    {
        var log = new CallLog();
        var repository = new ServiceRepository();
        var service = new RecordingService("a", log);
        repository.Add(service);
        var host = new ServiceHost(new TestLogger(), new TokenProvider(), repository);
        await host.InitiateAll();

        // From Initiated, neither a host Stop nor a direct Resume is a valid transition. Both must
        // leave the state alone and skip the hooks.
        await host.Stop(service.Id);
        await service.Resume();

        Assert.Equal(ServiceState.Initiated, service.State);
        Assert.DoesNotContain("a:stop", log);
    }
}
