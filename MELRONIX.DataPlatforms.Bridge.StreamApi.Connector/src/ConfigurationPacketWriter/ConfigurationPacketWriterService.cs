/*
 * Turns processed configuration results into configuration packets, each paired with the data
 * source of its session, and hands them to a packet handler. Session-start events record each
 * session's data source by session key. Config events are written straight to a running buffer
 * when their session is known, or else cached per session key until that session starts. Both
 * event handlers take sessionLock, so the lookup and the buffer write form one step. The buffer's
 * consumer builds one DTO per item and passes it to the handler as a single-element list.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Core;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter
{
    public class ConfigurationPacketWriterService : IConfigurationPacketWriterService
    {
        private readonly ILogger logger;
        /// <summary>
        /// Carries items from both event handlers to BufferConsumer; it is started in the
        /// constructor, so later writes are consumed with no further call.
        /// </summary>
        private readonly RunnableBuffer<(ICfgResultInfo info, IDataSourceInfo dataSource)> buffer;

        /// <summary>
        /// Session key to data source, filled on session start; a config whose key is found here is
        /// written at once.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDataSourceInfo> sessionInfos = new();
        private readonly object sessionLock = new();
        /// <summary>
        /// Configs that arrived before their session started, kept per session key in arrival
        /// order.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentQueue<SessionCfgProcessedEventArgs>> cachedProcessedConfigInfos = new();

        public ConfigurationPacketWriterService(
            ILogger logger,
            IHandler<IReadOnlyList<IPacketDto>> packetDtoHandler,
            IConfigurationDtoFactory configurationDtoFactory,
            ISessionStateNotifier sessionStateNotifier,
            IConfigPacketProcessor configPacketProcessor)
        {
            this.logger = logger;

            sessionStateNotifier.SessionStarted += OnSessionStarted;
            configPacketProcessor.ProcessedConfigWithRda += OnCfgProcessed;

            // The consumer holds the packet handler and DTO factory, so this service keeps only
            // the logger and the buffer.
            this.buffer = new RunnableBuffer<(ICfgResultInfo, IDataSourceInfo)>(this.logger, nameof(OnCfgProcessed), null, new BufferConsumer(packetDtoHandler, configurationDtoFactory));
            this.buffer.Run();
        }

        private void OnSessionStarted(object? sender, SessionStateChangeInfo e)
        {
            var info = new DataSourceInfo(e.SessionKey, e.DataSource);
            lock (sessionLock)
            {
                // TryAdd fails when the key is already stored, for example on a second start of
                // the same session; the first stored data source is kept, but any cached configs
                // below are written with the new info.
                if (!sessionInfos.TryAdd(e.SessionKey, info))
                {
                    logger.Error($"Failed to store session info for Data Source '{e.DataSource}' SessionKey '{e.SessionKey}'");
                }

                // Configs processed before the session info was stored are queued here and are
                // written under the same lock, so a later config from OnCfgProcessed follows them.
                if (!cachedProcessedConfigInfos.TryGetValue(e.SessionKey, out var queue))
                {
                    // No cached config.
                    return;
                }

                // The drained queue stays in the dictionary, empty; later configs for this key
                // find it in sessionInfos and skip the cache.
                while (queue.TryDequeue(out var result))
                {
                    buffer.Write((result.CfgResultInfo, info));
                }
            }
        }

        private void OnCfgProcessed(object? sender, SessionCfgProcessedEventArgs e)
        {
            lock (sessionLock)
            {
                // Known session: the config is written now, after any cached configs that
                // OnSessionStarted already wrote under this lock.
                if (sessionInfos.TryGetValue(e.SessionKey, out var info))
                {
                    buffer.Write((e.CfgResultInfo, info));
                }
                else
                {
                    // The queue is created only on the first miss for a key; later misses append
                    // to it.
                    var queue = cachedProcessedConfigInfos.GetOrAdd(e.SessionKey, _ => new ConcurrentQueue<SessionCfgProcessedEventArgs>());
                    queue.Enqueue(e);

                    logger.Warning($"Config processed without an active session, SessionKey '{e.SessionKey}' Config Id '{e.CfgResultInfo.Id}' has been cached.");
                }
            }
        }

        private sealed class BufferConsumer : IBufferConsumer<(ICfgResultInfo info, IDataSourceInfo dataSource)>
        {
            private readonly IHandler<IReadOnlyList<IPacketDto>> packetHandler;
            private readonly IConfigurationDtoFactory factory;

            public BufferConsumer(IHandler<IReadOnlyList<IPacketDto>> packetHandler, IConfigurationDtoFactory factory)
            {
                this.packetHandler = packetHandler;
                this.factory = factory;
            }

            /// <summary>
            /// Runs once per buffered item: the factory pairs the config result with its data
            /// source, and the resulting DTO is handled immediately.
            /// </summary>
            public Task Consume((ICfgResultInfo info, IDataSourceInfo dataSource) info)
            {
                var configDto = factory.Create(info.info, info.dataSource);
                packetHandler.Handle(new IPacketDto[] { configDto });
                return Task.CompletedTask;
            }
        }
    }
}
