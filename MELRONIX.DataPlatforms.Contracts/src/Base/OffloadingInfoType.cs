/*
 * Kinds of offloading info, with implicit values 0, 1 and 2.
 */
namespace MELRONIX.DataPlatforms.Contracts.Base;

public enum OffloadingInfoType
{
    StartingInfo,

    ProgressInfo,

    CompletedInfo
}
