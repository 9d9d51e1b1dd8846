/*
 * Declares an awaitable session-management surface in which each operation takes one request type
 * from the streaming API and returns its matching response type. Callers depend on this interface
 * rather than on a concrete client, so any implementation can be swapped in behind it.
 */
using MELRONIX.Streaming.API;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;

internal interface IDirectSessionManager
{
    Task<CreateSessionResponse> CreateSession(CreateSessionRequest request);
    Task<EndSessionResponse> EndSession(EndSessionRequest request);
    Task<GetCurrentSessionsResponse> GetCurrentSessions(GetCurrentSessionsRequest request);
    Task<GetSessionInfoResponse> GetSessionInfo(GetSessionInfoRequest request);
    Task<UpdateSessionIdentifierResponse> UpdateSessionIdentifier(UpdateSessionIdentifierRequest request);
    Task<AddAssociateSessionResponse> AddAssociateSession(AddAssociateSessionRequest request);
    Task<UpdateSessionDetailsResponse> UpdateSessionDetails(UpdateSessionDetailsRequest request);
}
