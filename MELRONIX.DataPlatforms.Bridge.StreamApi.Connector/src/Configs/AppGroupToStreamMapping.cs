/*
 * Pairs an app name with the stream name it maps to; both values are fixed at construction.
 */
namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Configs;

internal sealed class AppGroupToStreamMapping
{
    public AppGroupToStreamMapping(string appName, string stream)
    {
        AppName = appName;
        Stream = stream;
    }
    
    public string AppName { get; }
    public string Stream { get; }
}
