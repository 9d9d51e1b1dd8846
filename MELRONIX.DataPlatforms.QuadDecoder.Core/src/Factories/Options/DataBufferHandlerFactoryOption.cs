/*
 * Bundles what a data buffer handler factory needs: the decoding config, a logger, the handler
 * that receives message block info, and an optional metrics updater.
 */
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Configs;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Factories.Options
{
    public sealed class DataBufferHandlerFactoryOption
    {
        public readonly QuadDecodingConfig Config;
        public readonly ILogger Logger;
        public readonly IMessageBlockInfoHandler MessageBlockInfoHandler;
        public readonly IQuadDecoderMetricsUpdater MetricsUpdater;

        /// <summary>
        /// The metrics updater defaults to null, so any code reading MetricsUpdater must allow it
        /// to be absent; the other three arguments are stored without checks.
        /// </summary>
        public DataBufferHandlerFactoryOption(QuadDecodingConfig config, ILogger logger, IMessageBlockInfoHandler messageBlockInfoHandler, IQuadDecoderMetricsUpdater metricsUpdater = null)
        {
            Config = config;
            Logger = logger;
            MessageBlockInfoHandler = messageBlockInfoHandler;
            MetricsUpdater = metricsUpdater;
        }
    }
}
