/*
 * Wraps one EventDescriptionInfo as an IEventDataProcessingContext and exposes it through a
 * get-only property that the constructor sets once.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities
{
    [ExcludeFromCodeCoverage]
    public class EventDataProcessingContext(EventDescriptionInfo eventDescriptionInfo)
        : IEventDataProcessingContext
    {
        public EventDescriptionInfo EventDescriptionInfo { get; } = eventDescriptionInfo;
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets the flag only. The wrapped EventDescriptionInfo is not disposed here, and a
        /// repeated call returns at the check.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposed)
            {
                return;
            }

            disposed = true;
        }
    }
}
