using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.Streaming.Abstraction;
using MELRONIX.Streaming.API;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector;

/// <summary>
/// Asks the Stream API's data-format manager for the id of a data source's parameter list or event key,
/// and for the list or key behind an id.
/// </summary>
public sealed class DataFormatManagerServiceClient : IDataFormatManagerServiceClient
{
    private readonly IDataFormatManagerService dataFormatManagerService;

    public DataFormatManagerServiceClient(IDataFormatManagerService dataFormatManagerService)
    {
        this.dataFormatManagerService = dataFormatManagerService;
    }

    /// <summary>
    /// The collection initializer adds every name to the request's repeated field in list order.
    /// </summary>
    public ulong GetParameterDataFormatId(string dataSource, IReadOnlyList<string> parameters) =>
        dataFormatManagerService.GetParameterDataFormatId(new GetParameterDataFormatIdRequest { DataSource = dataSource, Parameters = { parameters } })
            .DataFormatIdentifier;

    public IReadOnlyList<string> GetParametersList(string dataSource, ulong dataFormat) =>
        dataFormatManagerService.GetParametersList(new GetParametersListRequest { DataSource = dataSource, DataFormatIdentifier = dataFormat })
            .Parameters;

    /// <summary>
    /// Each lookup here is a direct service call whose result is read from the response
    /// immediately. Nothing is cached, so repeating a lookup repeats the call.
    /// </summary>
    public ulong GetEventDataFormatId(string dataSource, string eventKey) =>
        dataFormatManagerService.GetEventDataFormatId(new GetEventDataFormatIdRequest { DataSource = dataSource, Event = eventKey })
            .DataFormatIdentifier;

    public string GetEventIdentifier(string dataSource, ulong dataFormat) =>
        dataFormatManagerService.GetEvent(new GetEventRequest { DataSource = dataSource, DataFormatIdentifier = dataFormat }).Event;
}
