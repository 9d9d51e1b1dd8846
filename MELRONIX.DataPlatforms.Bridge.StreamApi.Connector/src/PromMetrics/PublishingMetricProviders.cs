/*
 * Defines two process-wide Prometheus counters for published bridge traffic, one for content bytes
 * and one for message count, both split by session key, data source and type.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.PromMetrics
{
	using Prometheus;

	internal static class PublishingMetricProviders
	{
		private const string SessionKeyLabel = "session_key";
		private const string DataSourceLabel = "data_source";
		private const string TypeLabel = "type";

		/// <summary>
		/// Created once, at type initialization, in the default registry; label values must be
		/// supplied in the order session_key, data_source, type.
		/// </summary>
		public static readonly Counter TotalBytesPublished =
			Metrics.CreateCounter(name: "bridge_service_packet_content_bytes_published_total",
				help: "total bytes published from bridge service",
				configuration: new CounterConfiguration
				{
					LabelNames = new[] { SessionKeyLabel, DataSourceLabel, TypeLabel }
				});

		public static readonly Counter TotalMessagesPublished =
			Metrics.CreateCounter(name: "bridge_service_message_published_total",
				help: "total message published from bridge service",
				configuration: new CounterConfiguration
				{
					LabelNames = new[] { SessionKeyLabel, DataSourceLabel, TypeLabel }
				});
	}
}
