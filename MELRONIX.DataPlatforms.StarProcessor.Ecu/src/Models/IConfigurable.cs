/*
 * Declares how configuration objects are loaded into a store. Application groups and buffer byte
 * orders are added as whole collections. Parameter groups, events, errors, conversions, channel
 * infos, parameters and virtual parameters are added per application, keyed by both app name and
 * fully qualified app ID.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

/// <summary>
/// Defines a common API for adding configuration objects.
/// </summary>
public interface IConfigurable
{
    void AddApplicationGroups(ICollection<ApplicationGroup> applicationGroups);

    void AddParameterGroups(string appName, uint fullyQualifiedAppId, ICollection<ParameterGroup> parameterGroups);

    void AddEventDefinitions(string appName, uint fullyQualifiedAppId, ICollection<EventDefinition> events);

    void AddErrorDefinitions(string appName, uint fullyQualifiedAppId, ICollection<ErrorDefinition> errors);

    void AddConversions(string appName, uint fullyQualifiedAppId, ICollection<IValueConversion> conversions);

    void AddBufferByteOrders(ICollection<BufferByteOrder> bufferByteOrders);

    void AddChannelInfos(string appName, uint fullyQualifiedAppId, ICollection<ChannelInfo> channelInfos);

    void AddParameters(string appName, uint fullyQualifiedAppId, ICollection<Parameter> parameters);

    void AddVirtualParameters(string appName, uint fullyQualifiedAppId, ICollection<VirtualParameter> virtualParameters);
}
