/*
 * Carries a session key and data source as a value-equality record.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter.Abstractions;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.ConfigurationPacketWriter;

internal record DataSourceInfo(string SessionKey, string DataSource) : IDataSourceInfo;
