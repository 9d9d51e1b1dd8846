/*
 * Seven kinds of channel data source, numbered 0 to 6.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum ChannelDataSourceType
    {
        Periodic,
        RowData,
        Synchro,
        SubSampledPeriodic,
        EventData,
        ScalarData,
        CanData
    }
}
