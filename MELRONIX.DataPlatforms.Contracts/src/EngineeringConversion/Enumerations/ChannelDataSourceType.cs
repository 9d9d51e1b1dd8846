/*
 * Kind of source for channel data, with implicit values 0 to 6.
 */
namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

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
