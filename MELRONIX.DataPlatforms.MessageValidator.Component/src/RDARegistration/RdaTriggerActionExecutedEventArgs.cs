/*
 * Immutable event data holding a session key, an app id, a version id and a DateTime, all set once
 * in the constructor and exposed only through getters.
 */
using System;
namespace MELRONIX.DataPlatforms.MessageValidator.Component.RDARegistration
{
    public class RdaTriggerActionExecutedEventArgs : EventArgs
    {
        public string SessionKey { get; }
        public ushort AppId { get; }
        public ushort VersionId { get; }
        public DateTime DateTime { get; }

        public RdaTriggerActionExecutedEventArgs(string sessionKey, ushort appId, ushort versionId, DateTime dateTime)
        {
            this.SessionKey = sessionKey;
            AppId  = appId;
            VersionId = versionId;
            DateTime = dateTime;
        }
    }
}
