/*
 * Looks up cached periodic, row, synchro and event info per session: rows by controller and
 * address range, the others by id. Refresh takes no arguments.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Validation
{
    internal interface IValidationCache
    {
        PeriodicCacheInfo GetPeriodicCacheInfo(string session, ushort paramId);

        RowCacheInfo GetRowCacheInfo(string session, byte controllerId, uint startAddress, uint endAddress);

        SynchroCacheInfo GetSynchroCacheInfo(string session, ushort paramId);

        EventCacheInfo GetEventCachedInfo(string session, ushort eventId);

        void Refresh();
    }
}
