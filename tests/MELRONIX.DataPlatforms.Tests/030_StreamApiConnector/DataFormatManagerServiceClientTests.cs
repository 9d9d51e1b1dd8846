using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector;
using MELRONIX.Streaming.Abstraction;

namespace MELRONIX.DataPlatforms.Tests.StreamApiConnector;

public class DataFormatManagerServiceClientTests
{
    [Fact]
    public void Parameter_lists_and_event_keys_get_ids_per_data_source_that_map_back()
    {
        var client = new DataFormatManagerServiceClient(new DataFormatRegistry());

        var chassis = client.GetParameterDataFormatId("DS", ["vCar:Chassis", "gLat:Chassis"]);
        var @event = client.GetEventDataFormatId("DS", "12:Chassis");

        Assert.Equal(chassis, client.GetParameterDataFormatId("DS", ["vCar:Chassis", "gLat:Chassis"]));
        Assert.NotEqual(chassis, client.GetParameterDataFormatId("DS", ["gLat:Chassis", "vCar:Chassis"]));
        Assert.NotEqual(chassis, @event);
        Assert.Equal(["vCar:Chassis", "gLat:Chassis"], client.GetParametersList("DS", chassis));
        Assert.Equal("12:Chassis", client.GetEventIdentifier("DS", @event));
        Assert.Empty(client.GetParametersList("other", chassis));
        Assert.Equal("", client.GetEventIdentifier("other", @event));
    }
}
