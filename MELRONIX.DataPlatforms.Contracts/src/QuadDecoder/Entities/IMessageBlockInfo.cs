/*
 * Decoded message block info: AuxDataInfo, data source, data buffer id and message id. It is
 * session-bound and disposable, and telemetry packet info builds on it.
 */
using System;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

public interface IMessageBlockInfo : ISessionBoundData, IDisposable
{
    AuxDataInfo AuxDataInfo { get; }
    string DataSource { get; }
    ulong DataBufferId { get; }
    ulong MessageId { get; }
}
