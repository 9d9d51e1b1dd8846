/*
 * Base packet DTO that is session-bound and tied to a data source; it is IDisposable, so whoever
 * holds one must dispose it.
 */
using System;
using MELRONIX.DataPlatforms.Contracts.Base;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

public interface IPacketDto : ISessionBoundData, IDisposable
{
    string DataSource { get; }
}
