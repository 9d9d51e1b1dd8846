using System.Collections.Generic;

using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

/// <summary>
/// Defines a common API for obtaining configuration objects and metadata.
/// </summary>
public interface IConfigured
{
    /// <summary>
    /// An identity of the configuration container e.g. can be a PGV or CFG identity.
    /// </summary>
    string Identity { get; }

    /// <summary>
    /// Checks to see if the configuration data has channel information, and its ready for use.
    /// </summary>
    bool HasChannels { get; }

    /// <summary>
    /// Checks whether the configuration data has virtual parameter information.
    /// </summary>
    bool HasVirtualParameters { get; }

    /// <summary>
    /// Checks to see if the configuration data has parameter information, and its ready for use.
    /// </summary>
    bool HasParameters { get; }

    /// <summary>
    /// Checks to see if the configuration data has conversion information, and its ready for use.
    /// </summary>
    bool HasConversions { get; }

    /// <summary>
    /// Checks to see if the configuration data has event definition information, and its ready for use.
    /// </summary>
    bool HasEventDefinitions { get; }

    /// <summary>
    /// Checks to see if the configuration data has error definition information, and it's ready for use.
    /// </summary>
    bool HasErrorDefinitions { get; }

    /// <summary>
    /// Gets all parameter groups for all applications.
    /// </summary>
    IReadOnlyCollection<ParameterGroup> GetParameterGroups();

    /// <summary>
    /// Looks up a parameter by app name, fully qualified id and parameter id.
    /// </summary>
    Parameter GetParameter(string appName, uint fullyQualifiedId, string parameterId);

    /// <summary>
    /// Channel lookups have several overloads: by app and address, by streaming table and interval,
    /// by channel id, or by controller and address range.
    /// </summary>
    IReadOnlyCollection<ChannelInfo> GetChannelInfos(string appName, byte controllerId, uint address);

    IValueConversion GetConversion(string conversionName);

    EventDefinition GetEvent(ushort eventId);

    /// <summary>
    /// Gets all channels defined in all applications, that are a new OS v2 type channel (streaming).
    /// </summary>
    IReadOnlyCollection<ChannelInfo> GetChannelInfos(uint tableId, ulong interval);

    /// <summary>
    /// Gets a channel for a specific ID, if defined.
    /// </summary>
    ChannelInfo GetChannelInfo(uint channelId);

    (uint minChannelId, uint maxChannelId) GetChannelIdRange();

    IReadOnlyCollection<ChannelInfo> GetChannelInfos(byte controllerId, uint startAddress, uint endAddress);

    /// <summary>
    /// Byte order that applies to a controller's address range.
    /// </summary>
    ByteOrder GetByteOrder(byte controllerId, uint startAddress, uint endAddress);

    IReadOnlyCollection<Parameter> GetParameters(byte controllerId, uint address);

    IReadOnlyCollection<ErrorDefinition> GetErrorDefinitions(string parameterIdentifier);

    /// <summary>
    /// One app name can map to several fully qualified ids, for example several program versions of
    /// the same application.
    /// </summary>
    IReadOnlyCollection<uint> GetApplicationIds(string appName);

    IReadOnlyDictionary<string, IReadOnlyCollection<uint>> GetApplications();

    IReadOnlyCollection<Parameter> GetParameters(string appName, uint fullyQualifiedAppId);

    IReadOnlyCollection<ChannelInfo> GetChannelInfos(string appName, uint fullyQualifiedAppId);

    IReadOnlyCollection<IValueConversion> GetConversions(string appName, uint fullyQualifiedAppId);

    IReadOnlyCollection<ApplicationGroup> GetApplicationGroups(string appName, uint fullyQualifiedAppId);

    /// <summary>
    /// Gets a collection of parameter groups for a given application by name.
    /// </summary>
    /// <param name="appName">The name of the application whose parameter groups are to be returned.</param>
    /// <param name="fullyQualifiedAppId">The fully qualified app id. Required apriori especially to detect when files are changed and need to be re-parsed.</param>
    /// <returns>If the application is found, a collection of ParameterGroup objects. Otherwise, an empty collection.</returns>
    IReadOnlyCollection<ParameterGroup> GetParameterGroups(string appName, uint fullyQualifiedAppId);

    IReadOnlyCollection<ErrorDefinition> GetErrorDefinitions(string appName, uint fullyQualifiedAppId);

    IReadOnlyCollection<EventDefinition> GetEventDefinitions(string appName, uint fullyQualifiedAppId);

    IReadOnlyCollection<VirtualParameter> GetVirtualParameters(string appName, uint fullyQualifiedAppId);

    /// <summary>
    /// Resolves which application id a parameter or an event belongs to.
    /// </summary>
    uint GetApplicationId(Parameter parameter);

    uint GetApplicationId(EventDefinition eventDefinition);
}
