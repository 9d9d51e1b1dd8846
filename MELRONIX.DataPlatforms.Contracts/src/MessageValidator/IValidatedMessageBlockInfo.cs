/*
 * Holds a message block info alongside its own data source, data buffer id and message id; it is
 * session-bound and disposable.
 */
using System;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator;

public interface IValidatedMessageBlockInfo : ISessionBoundData, IDisposable
{
    IMessageBlockInfo MessageBlockInfo { get; }
    string DataSource { get; }
    ulong DataBufferId { get; }
    ulong MessageId { get; }
}
