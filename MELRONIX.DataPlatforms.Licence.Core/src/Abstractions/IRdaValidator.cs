using System;
using MELRONIX.DataPlatforms.Contracts.Licencing;
using MAT.OCS.RDA.Event;

namespace MELRONIX.DataPlatforms.Licence.Core.Abstractions;

/// <summary>
/// Disposable, so it should be disposed when finished. Log events are raised through LogRdaEvent.
/// </summary>
public interface IRdaValidator : IDisposable
{
    event EventHandler<LogEvent> LogRdaEvent;
    /// <summary>
    /// Registers an unlock checksum for the given application and owner.
    /// </summary>
    void AddUnlockList(string checksum, uint applicationId, uint ownerId);
    RdaSettings GetRdaSettings(uint applicationId, string applicationName);
}
