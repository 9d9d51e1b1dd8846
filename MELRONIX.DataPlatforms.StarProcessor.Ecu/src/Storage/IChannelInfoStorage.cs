/*
 * Declares storage for channel infos, filled per application name and fully qualified id, then
 * queried by controller address range, by application with a single address, by application, by
 * channel id, by table and interval, or for the overall channel id range.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

public interface IChannelInfoStorage
{
    void AddRange(string appName, uint fullyQualifiedId, ICollection<ChannelInfo> channelInfos);
    
    IReadOnlyCollection<ChannelInfo> Get(byte controllerId, uint startAddress, uint endAddress);

    IReadOnlyCollection<ChannelInfo> Get(string appName, byte controllerId, uint address);

    IReadOnlyCollection<ChannelInfo> Get(string appName, uint fullyQualifiedId);
    
    ChannelInfo? Get(uint channelId);

    IReadOnlyCollection<ChannelInfo> Get(uint tableId, ulong interval);

    (uint MinChannelId, uint MaxChannelId) GetIdRange();
}
