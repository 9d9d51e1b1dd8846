/*
 * Session-bound message that adds an offloading info type and a byte Progress value.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.Contracts.Base;

public interface IOffloadingLifeCycleMessage : ISessionBoundData
{
    OffloadingInfoType OffloadingInfoType { get; }
    byte Progress { get; }
}
