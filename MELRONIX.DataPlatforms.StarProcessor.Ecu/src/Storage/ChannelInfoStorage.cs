using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

/// <summary>
/// Keeps channels by id and by application name and id; address and table lookups filter the
/// channels by id.
/// </summary>
internal class ChannelInfoStorage : IChannelInfoStorage
{
	private readonly Dictionary<uint, ChannelInfo> channelsById = new();
	private readonly Dictionary<(string AppName, uint FullyQualifiedId), List<ChannelInfo>> channelsByApp = new();

	public void AddRange(string appName, uint fullyQualifiedId, ICollection<ChannelInfo> channelInfos)
	{
		if (!channelsByApp.TryGetValue((appName, fullyQualifiedId), out var appChannels))
		{
			appChannels = new List<ChannelInfo>();
			channelsByApp[(appName, fullyQualifiedId)] = appChannels;
		}

		foreach (var channelInfo in channelInfos)
		{
			// A later channel with the same id replaces the earlier one.
			appChannels.RemoveAll(x => x.Id == channelInfo.Id);
			appChannels.Add(channelInfo);
			// The id index is shared by all applications, so a channel from another application
			// with the same id replaces the entry here. The other application's own list still
			// holds its channel.
			channelsById[channelInfo.Id] = channelInfo;
		}
	}

	/// <summary>
	/// Both bounds are inclusive, so equal start and end addresses match one address. Every stored
	/// channel is scanned.
	/// </summary>
	public IReadOnlyCollection<ChannelInfo> Get(byte controllerId, uint startAddress, uint endAddress)
		=> channelsById.Values.Where(x => x.ChannelAddress.ControllerId == controllerId &&
		                                  x.ChannelAddress.Address >= startAddress &&
		                                  x.ChannelAddress.Address <= endAddress).ToList();

	/// <summary>
	/// This matches every application id stored under the name.
	/// </summary>
	public IReadOnlyCollection<ChannelInfo> Get(string appName, byte controllerId, uint address)
		=> channelsByApp.Where(x => x.Key.AppName == appName)
		                .SelectMany(x => x.Value)
		                .Where(x => x.ChannelAddress.ControllerId == controllerId && x.ChannelAddress.Address == address)
		                .ToList();

	/// <summary>
	/// Returns a copy, so later AddRange calls do not change it.
	/// </summary>
	public IReadOnlyCollection<ChannelInfo> Get(string appName, uint fullyQualifiedId)
		=> channelsByApp.TryGetValue((appName, fullyQualifiedId), out var appChannels)
			? appChannels.ToList()
			: Array.Empty<ChannelInfo>();

	public ChannelInfo? Get(uint channelId)
		=> channelsById.GetValueOrDefault(channelId);

	public IReadOnlyCollection<ChannelInfo> Get(uint tableId, ulong interval)
		=> channelsById.Values.Where(x => x.TableId == tableId && x.Interval == interval).ToList();

	/// <summary>
	/// An empty store gives (0, 0), which is the same result as a single channel with id 0.
	/// </summary>
	public (uint MinChannelId, uint MaxChannelId) GetIdRange()
		=> channelsById.Count == 0 ? (0, 0) : (channelsById.Keys.Min(), channelsById.Keys.Max());
}
