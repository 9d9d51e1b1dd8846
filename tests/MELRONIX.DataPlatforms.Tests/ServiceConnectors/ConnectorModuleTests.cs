/*
 * Exercises publisher and listener services built by ConnectorModule over two transports: NATS
 * against a live server reached through the Nats helper, and NetMQ over loopback TCP. Each test
 * builds services with Start, publishes, then polls until data, events or Prometheus counters
 * appear. Subjects, topics and endpoint names are made unique with a GUID, so tests running in
 * parallel on one server do not see each other's traffic. The tests cover delivery to events and
 * subscribers, round-robin and broadcast fan-out, queuing while paused, a port conflict, and
 * ordered high-volume delivery.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MELRONIX.DataPlatforms.Abstractions.Services;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Services;
using MELRONIX.DataPlatforms.ServiceConnectors.Configs;
using MELRONIX.DataPlatforms.ServiceConnectors.Contracts;
using MELRONIX.DataPlatforms.ServiceConnectors.Core;
using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent;
using MELRONIX.DataPlatforms.ServiceConnectors.NatsComponent.Config;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent;
using MELRONIX.DataPlatforms.ServiceConnectors.NetMqComponent.Config;
using MELRONIX.DataPlatforms.ServiceConnectors.PrometheusMetric;
using NATS.Client;

namespace MELRONIX.DataPlatforms.Tests.ServiceConnectors;

/// <summary>
/// NATS runs at NATS_URL (default nats://127.0.0.1:4333; .ci/run starts it).
/// </summary>
internal static class Nats
{
    /// <summary>
    /// Falls back to the local default address when NATS_URL is unset.
    /// </summary>
    public static string Url => Environment.GetEnvironmentVariable("NATS_URL") ?? "nats://127.0.0.1:4333";

    /// <summary>
    /// Splits the server URL into host and port strings for a NetEndPointConfig; the subject
    /// travels in the NATS detail config.
    /// </summary>
    public static NetEndPointConfig Endpoint(string name, string subject)
    {
        var uri = new Uri(Url);
        return new NetEndPointConfig(name, uri.Host, uri.Port.ToString(), new NatsEndpointDetailConfig(subject));
    }

    /// <summary>
    /// Opens its own connection and leaves it open, so the subscription keeps filling the returned
    /// queue for the rest of the test. Flush waits for a server round trip, so the subscription is
    /// registered before the caller publishes.
    /// </summary>
    public static ConcurrentQueue<byte[]> Subscribe(string subject)
    {
        var connection = Connect();
        var received = new ConcurrentQueue<byte[]>();
        connection.SubscribeAsync(subject, (_, args) => received.Enqueue(args.Message.Data));
        connection.Flush();
        return received;
    }

    /// <summary>
    /// Publishes from a separate, short-lived connection that acts as an outside sender. Flush
    /// before disposal makes sure the message has left the client.
    /// </summary>
    public static void Publish(string subject, byte[] data)
    {
        using var connection = Connect();
        connection.Publish(subject, data);
        connection.Flush();
    }

    private static IConnection Connect()
    {
        var options = ConnectionFactory.GetDefaultOptions();
        options.Url = Url;
        // A loaded machine (the whole suite runs in parallel) can take longer than the 2 s default.
        options.Timeout = 10000;
        return new ConnectionFactory().CreateConnection(options);
    }

    /// <summary>
    /// Polls up to 100 times with 100 ms between tries, about ten seconds in all, and runs each
    /// before every wait. Callers use each to resend until a late listener receives something. The
    /// final Assert fails the test if the condition never held.
    /// </summary>
    public static async Task WaitUntil(Func<bool> condition, Action? each = null)
    {
        for (var i = 0; i < 100 && !condition(); i++)
        {
            each?.Invoke();
            await Task.Delay(100);
        }

        Assert.True(condition());
    }
}

public class ConnectorModuleTests
{
    private sealed class Subscriber : ISubscriber<byte[]>
    {
        public ConcurrentQueue<ReceivedDataEventArgs<byte[]>> Received { get; } = new();

        public void Do(ReceivedDataEventArgs<byte[]> receivedData) => Received.Enqueue(receivedData);
    }

    /// <summary>
    /// Services are initiated before they are started, and the returned host has completed both
    /// steps for every service.
    /// </summary>
    private static async Task<ServiceHost> Start(ModuleType type, PublishStrategy strategy,
        IModuleEndpointFactory<byte[]> factory, PublishingServiceConfig[] publishers, params ListeningServiceConfig[] listeners)
    {
        var logger = new TestLogger();
        var tokenProvider = new CancellationTokenProvider();
        var repository = new ServiceRepository();
        repository.AddRange(new ConnectorModule<byte[]>().CreateServices(
            new ModuleCreationConfig(type, publishers, listeners, strategy), logger, tokenProvider, factory));
        var host = new ServiceHost(logger, tokenProvider, repository);
        await host.InitiateAll();
        await host.StartAll();
        return host;
    }

    private static byte[] Bytes(string text) => Encoding.UTF8.GetBytes(text);

    private static string Text(byte[] data) => Encoding.UTF8.GetString(data);

    [Fact]
    public async Task Nats_module_publishes_to_its_listener_subscriber_and_counters()
    {
        var id = Guid.NewGuid().ToString("N");
        var host = await Start(ModuleType.Nats, PublishStrategy.Single, new NatsEndpointFactory(),
            [new PublishingServiceConfig("pub", [Nats.Endpoint("out-" + id, "rt." + id)])],
            new ListeningServiceConfig("listen", Nats.Endpoint("in-" + id, "rt." + id)));
        var publisher = host.AllServices.OfType<IPublisherService<byte[]>>().Single();
        var listener = host.AllServices.OfType<BaseConnectorListenerService<byte[]>>().Single();
        var events = new ConcurrentQueue<ReceivedDataEventArgs<byte[]>>();
        listener.DataReceived += (_, e) => events.Enqueue(e);
        var subscriber = new Subscriber();
        listener.RegisterSubscriber(subscriber);

        // The publish repeats on every poll because the listener may not be subscribed yet when
        // the first messages go out.
        await Nats.WaitUntil(() => !events.IsEmpty, () => publisher.Publish(Bytes("hello")));

        Assert.Equal("hello", Text(events.First().Data));
        Assert.Equal("in-" + id, events.First().EndpointName);
        Assert.Equal("hello", Text(subscriber.Received.First().Data));

        // The counters are compared with >= because the retry loop may have published hello more
        // than once. A value of 5 bytes is the length of one hello.
        PrometheusMetricUpdater.Start();
        await Nats.WaitUntil(() =>
            MetricProviders.ConnectorTotalNumberOfMessagesPublished.WithLabels("out-" + id, "Nats").Value >= 1
            && MetricProviders.ConnectorTotalBytesReceived.WithLabels("in-" + id, "Nats").Value >= 5
            && MetricProviders.ConnectorTotalNumberOfSuccessfulDeliveredMessage.WithLabels(nameof(Subscriber), "Byte[]").Value >= 1);
    }

    [Theory]
    [InlineData(PublishStrategy.RoundRobin, "0,2", "1,3")]
    [InlineData(PublishStrategy.Broadcast, "0,1,2,3", "0,1,2,3")]
    public async Task Nats_module_spreads_over_two_endpoints_by_strategy(PublishStrategy strategy, string expectedA, string expectedB)
    {
        var id = Guid.NewGuid().ToString("N");
        var a = Nats.Subscribe("a." + id);
        var b = Nats.Subscribe("b." + id);
        var host = await Start(ModuleType.Nats, strategy, new NatsEndpointFactory(),
            [new PublishingServiceConfig("pub", [Nats.Endpoint("a-" + id, "a." + id), Nats.Endpoint("b-" + id, "b." + id)])]);
        var publisher = host.AllServices.OfType<IPublisherService<byte[]>>().Single();

        // With four messages 0 to 3, RoundRobin alternates endpoints, so a gets 0 and 2 and b gets
        // 1 and 3. Broadcast sends all four to each endpoint.
        for (var i = 0; i < 4; i++)
        {
            publisher.Publish(Bytes(i.ToString()));
        }

        // total is the number of deliveries expected across both queues: 4 for RoundRobin and 8
        // for Broadcast.
        var total = expectedA.Split(',').Length + expectedB.Split(',').Length;
        await Nats.WaitUntil(() => a.Count + b.Count >= total);
        // The extra pause lets any surplus delivery arrive, so the exact comparison below would
        // catch it.
        await Task.Delay(200);
        Assert.Equal(expectedA, string.Join(",", a.Select(Text)));
        Assert.Equal(expectedB, string.Join(",", b.Select(Text)));
    }

    [Fact]
    public async Task Paused_publisher_and_listener_queue_and_deliver_in_order_on_resume()
    {
        var id = Guid.NewGuid().ToString("N");
        var published = Nats.Subscribe("out." + id);
        var host = await Start(ModuleType.Nats, PublishStrategy.Single, new NatsEndpointFactory(),
            [new PublishingServiceConfig("pub", [Nats.Endpoint("out-" + id, "out." + id)])],
            new ListeningServiceConfig("listen", Nats.Endpoint("in-" + id, "in." + id)));
        var publisher = host.AllServices.OfType<IPublisherService<byte[]>>().Single();
        var listened = new ConcurrentQueue<string>();
        host.AllServices.OfType<IListenerService<byte[]>>().Single().DataReceived += (_, e) => listened.Enqueue(Text(e.Data));
        // A probe sent from outside, repeated until it arrives, shows the listener is live before
        // pausing. It is then cleared so only traffic sent while paused is counted.
        await Nats.WaitUntil(() => !listened.IsEmpty, () => Nats.Publish("in." + id, Bytes("probe")));
        listened.Clear();

        // While paused, neither outgoing publishes nor incoming messages may surface, and both
        // queues must still be empty after 300 ms. On resume, both pairs must come out in the
        // order they were sent.
        await host.PauseAll();
        publisher.Publish(Bytes("p1"));
        publisher.Publish(Bytes("p2"));
        Nats.Publish("in." + id, Bytes("l1"));
        Nats.Publish("in." + id, Bytes("l2"));
        await Task.Delay(300);
        Assert.Empty(published);
        Assert.Empty(listened);

        await host.ResumeAll();
        await Nats.WaitUntil(() => published.Count == 2 && listened.Count == 2);
        Assert.Equal(["p1", "p2"], published.Select(Text));
        Assert.Equal(["l1", "l2"], listened);
    }

    [Fact]
    public async Task NetMq_publisher_on_a_port_in_use_fails_to_initiate()
    {
        // Port 0 lets the OS pick a free port, which this listener then holds. The NetMQ
        // publisher's bind on that port must therefore fail while the host initiates.
        var busy = new TcpListener(IPAddress.Any, 0);
        busy.Start();
        var port = ((IPEndPoint)busy.LocalEndpoint).Port.ToString();

        await Assert.ThrowsAsync<NetMQ.AddressAlreadyInUseException>(() => Start(ModuleType.NetMq, PublishStrategy.Single, new NetMqEndpointFactory(),
            [new PublishingServiceConfig("pub", [new NetEndPointConfig("out", "127.0.0.1", port, new NetMqEndpointDetailConfig("busy"))])]));
        busy.Stop();
    }

    [Fact]
    public async Task NetMq_module_delivers_every_message_in_order_after_the_subscriber_joined()
    {
        // Borrows a free port from the OS and releases it straight away, so the NetMQ publisher
        // can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
        listener.Stop();
        var topic = "netmq_" + Guid.NewGuid().ToString("N");
        var host = await Start(ModuleType.NetMq, PublishStrategy.Single, new NetMqEndpointFactory(),
            [new PublishingServiceConfig("pub", [new NetEndPointConfig("out", "127.0.0.1", port, new NetMqEndpointDetailConfig(topic))])],
            new ListeningServiceConfig("listen", new NetEndPointConfig("in", "127.0.0.1", port, new NetMqEndpointDetailConfig(topic))));
        var publisher = host.AllServices.OfType<IPublisherService<byte[]>>().Single();
        var received = new ConcurrentQueue<string>();
        host.AllServices.OfType<IListenerService<byte[]>>().Single().DataReceived += (_, e) => received.Enqueue(Text(e.Data));
        // Subscribers on a pub/sub socket miss messages sent before they connect, so probes are
        // sent until one arrives. The pause and Clear then drop any extra probes still in flight.
        await Nats.WaitUntil(() => !received.IsEmpty, () => publisher.Publish(Bytes("probe")));
        await Task.Delay(200);
        received.Clear();

        for (var i = 0; i < 20000; i++)
        {
            publisher.Publish(Bytes(i.ToString()));
        }

        // Once 20000 messages have arrived, a short wait lets any duplicate show up before the
        // exact, in-order comparison.
        await Nats.WaitUntil(() => received.Count >= 20000);
        await Task.Delay(100);
        Assert.Equal(Enumerable.Range(0, 20000).Select(i => i.ToString()), received);
    }
}
