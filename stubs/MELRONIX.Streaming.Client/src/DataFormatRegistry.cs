// Stand-in for the Stream API client library's data-format manager (MELRONIX.Streaming.Abstraction), whose
// server can't be had: keeps the registry the Stream API would, per data source, giving each new parameter
// list or event key the next id and mapping an id back to its list or key.
using MELRONIX.Streaming.API;

namespace MELRONIX.Streaming.Abstraction;

public interface IDataFormatManagerService
{
    GetParameterDataFormatIdResponse GetParameterDataFormatId(GetParameterDataFormatIdRequest request);
    GetParametersListResponse GetParametersList(GetParametersListRequest request);
    GetEventDataFormatIdResponse GetEventDataFormatId(GetEventDataFormatIdRequest request);
    GetEventResponse GetEvent(GetEventRequest request);
}

public sealed class DataFormatRegistry : IDataFormatManagerService
{
    private readonly object registryLock = new();
    private readonly Dictionary<(string DataSource, string Key), ulong> ids = new();
    private readonly Dictionary<(string DataSource, ulong Id), string[]> parameterLists = new();
    private readonly Dictionary<(string DataSource, ulong Id), string> events = new();
    private readonly Dictionary<string, ulong> lastIds = new();

    public GetParameterDataFormatIdResponse GetParameterDataFormatId(GetParameterDataFormatIdRequest request)
    {
        var parameters = request.Parameters.ToArray();
        var id = IdOf(request.DataSource, "parameters:" + string.Join('\n', parameters), newId => parameterLists[(request.DataSource, newId)] = parameters);
        return new GetParameterDataFormatIdResponse { DataFormatIdentifier = id };
    }

    public GetParametersListResponse GetParametersList(GetParametersListRequest request)
    {
        var response = new GetParametersListResponse();
        lock (registryLock)
        {
            if (parameterLists.TryGetValue((request.DataSource, request.DataFormatIdentifier), out var parameters))
            {
                response.Parameters.Add(parameters);
            }
        }

        return response;
    }

    public GetEventDataFormatIdResponse GetEventDataFormatId(GetEventDataFormatIdRequest request)
    {
        var id = IdOf(request.DataSource, "event:" + request.Event, newId => events[(request.DataSource, newId)] = request.Event);
        return new GetEventDataFormatIdResponse { DataFormatIdentifier = id };
    }

    public GetEventResponse GetEvent(GetEventRequest request)
    {
        lock (registryLock)
        {
            return new GetEventResponse { Event = events.GetValueOrDefault((request.DataSource, request.DataFormatIdentifier), "") };
        }
    }

    private ulong IdOf(string dataSource, string key, Action<ulong> register)
    {
        lock (registryLock)
        {
            if (!ids.TryGetValue((dataSource, key), out var id))
            {
                id = lastIds.GetValueOrDefault(dataSource) + 1;
                lastIds[dataSource] = id;
                ids[(dataSource, key)] = id;
                register(id);
            }

            return id;
        }
    }
}
