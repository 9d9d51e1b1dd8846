/*
 * Declares a session management client: it creates a session for a data source, type and UTC
 * offset, updates identifier, associate keys and details, ends sessions, and queries session info
 * or current sessions.
 */
using System;
using System.Collections.Generic;

using MELRONIX.Streaming.API;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    internal interface ISessionManagerServiceClient
    {
        CreateSessionResponse CreateNewSession(string datasource, string type, TimeSpan utcOffset);
        bool UpdateIdentifier(string sessionKey, string identifier);
        bool AddAssociateKey(string sessionKey, string associateKey);
        EndSessionResponse EndSession(string datasource, string sessionKey);
        bool UpdateSessionDetails(string sessionKey, IDictionary<string, string> details);
        GetSessionInfoResponse GetSessionInfo(string sessionKey);
        GetCurrentSessionsResponse GetCurrentSessions(string dataSource);
    }
}
