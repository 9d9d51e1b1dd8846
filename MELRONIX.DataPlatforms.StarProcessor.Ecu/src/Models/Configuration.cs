/*
 * Gathers the definitions read from one configuration file into separate storages, one per kind,
 * and answers lookups over them. Each Add method that takes an app name and fully qualified id
 * first registers that pair in the application map, then passes the items to the matching storage.
 * It sets the matching Has flag once any non-empty batch of that kind arrives. Most Get methods
 * check that flag and return null or an empty array without querying storage until data of that
 * kind exists. Parameter identifiers and event ids are also indexed to the app id they were last
 * added under, so GetApplicationId can answer from the item alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Abstractions;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    /// <summary>
    /// Represents the configuration from a single star configuration file (.def)
    /// </summary>
    public class Configuration : IConfigurable, IConfigured
    {
        /// <summary>
        /// The protected constructor creates each storage empty, and only the Add methods below
        /// fill them.
        /// </summary>
        private readonly IApplicationGroupStorage applicationGroupStorage;

        private readonly IParameterGroupStorage parameterGroupStorage;

        private readonly IErrorDefinitionStorage errorDefinitionStorage;

        private readonly IEventDefinitionStorage eventDefinitionStorage;

        private readonly IChannelInfoStorage channelInfoStorage;

        private readonly IBufferByteOrderStorage bufferByteOrderStorage;

        private readonly IParameterStorage<Parameter> parameterStorage;

        private readonly IParameterStorage<VirtualParameter> virtualParameterStorage;

        private readonly IConversionStorage conversionStorage;

        // Need a mapping of all the applications in this configuration: the app name (the distinguishing part of the name) and a list of the associated fully qualified IDs.
        // A traditional Star PI configuration can only have one app with a name and a program id (16-bit ID). But PGV configuration (Packet Generator) can contain multiple appname-progID
        // in a single file. 
        private readonly IDictionary<string, List<uint>> applicationIds;

        /// <summary>
        /// Parameters and virtual parameters share this key space, and the indexer overwrites. If
        /// identifier "P1" is added under app id 10 and later under app id 20, lookups return 20.
        /// </summary>
        private readonly IDictionary<string, uint> parameterIdentifierToFullyQualifiedAppId =
            new Dictionary<string, uint>();

        /// <summary>
        /// Last write wins here too: an event id added under a second app id is reported under that
        /// id from then on.
        /// </summary>
        private readonly IDictionary<ushort, uint> eventIdToFullyQualifiedAppId = new Dictionary<ushort, uint>();

        #region Constructors and Destructors

        /// <summary>
        /// Identity is left null here, so a derived type that chains to this constructor must set
        /// it itself.
        /// </summary>
        protected Configuration()
        {
            this.applicationGroupStorage = new ApplicationGroupStorage();
            this.parameterGroupStorage = new ParameterGroupStorage();
            this.errorDefinitionStorage = new ErrorDefinitionStorage();
            this.eventDefinitionStorage = new EventDefinitionStorage();
            this.channelInfoStorage = new ChannelInfoStorage();
            this.bufferByteOrderStorage = new BufferByteOrderStorage();
            this.parameterStorage = new ParameterStorage<Parameter>();
            this.virtualParameterStorage = new ParameterStorage<VirtualParameter>();
            this.conversionStorage = new ConversionStorage();
            this.applicationIds = new Dictionary<string, List<uint>>();
        }

        /// <summary>
        /// Chains to the protected constructor so every storage exists before Identity is assigned.
        /// </summary>
        public Configuration(string identity)
            : this()
        {
            Identity = identity;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public string Identity { get; protected set; }

        #endregion Public Properties

        #region IConfigurable

        public void AddApplicationGroups(ICollection<ApplicationGroup> applicationGroups)
        {
            // Every group is stored, but only groups with an AppId are registered as applications,
            // using the group's Name as the app name.
            this.applicationGroupStorage.AddRange(applicationGroups);
            foreach (var group in applicationGroups.Where(x => x.AppId.HasValue))
            {
                AddApplication(group.Name, group.AppId.Value);
            }
        }

        public void AddBufferByteOrders(ICollection<BufferByteOrder> bufferByteOrders)
        {
            this.bufferByteOrderStorage.AddRange(bufferByteOrders);
        }

        public void AddChannelInfos(string appName, uint fullyQualifiedAppId, ICollection<ChannelInfo> channelInfos)
        {
            // The app is registered even when the collection is empty, so GetApplicationIds can
            // list an app that has no channels.
            AddApplication(appName, fullyQualifiedAppId);
            this.channelInfoStorage.AddRange(appName, fullyQualifiedAppId, channelInfos);
            // The compound OR means a later empty batch never clears the flag once channels have
            // been seen.
            HasChannels |= channelInfos.Count > 0;
        }

        public void AddConversions(string appName, uint fullyQualifiedAppId, ICollection<IValueConversion> conversions)
        {
            AddApplication(appName, fullyQualifiedAppId);
            this.conversionStorage.AddRange(appName, fullyQualifiedAppId, conversions);
            HasConversions |= conversions.Count > 0;
        }

        public void AddErrorDefinitions(string appName, uint fullyQualifiedAppId,
            ICollection<ErrorDefinition> errors)
        {
            AddApplication(appName, fullyQualifiedAppId);
            this.errorDefinitionStorage.AddRange(appName, fullyQualifiedAppId, errors);
            HasErrorDefinitions |= errors.Count > 0;
        }

        public void AddEventDefinitions(string appName, uint fullyQualifiedAppId,
            ICollection<EventDefinition> events)
        {
            AddApplication(appName, fullyQualifiedAppId);
            this.eventDefinitionStorage.AddRange(appName, fullyQualifiedAppId, events);
            foreach (var eventDefinition in events)
            {
                // The loop runs after the storage call, so the id index only describes events that
                // were handed to storage.
                eventIdToFullyQualifiedAppId[eventDefinition.EventId] = fullyQualifiedAppId;
            }

            HasEventDefinitions |= events.Count > 0;
        }

        public void AddParameterGroups(string appName, uint fullyQualifiedAppId,
            ICollection<ParameterGroup> parameterGroups)
        {
            AddApplication(appName, fullyQualifiedAppId);
            // No Has flag exists for parameter groups, and their getters query storage
            // unconditionally.
            this.parameterGroupStorage.AddRange(appName, fullyQualifiedAppId, parameterGroups);
        }

        public void AddParameters(string appName, uint fullyQualifiedAppId, ICollection<Parameter> parameters)
        {
            AddApplication(appName, fullyQualifiedAppId);
            this.parameterStorage.AddRange(appName, fullyQualifiedAppId, parameters);
            foreach (var parameter in parameters)
            {
                // Indexing by identifier lets GetApplicationId(Parameter) resolve the app without
                // the caller knowing its name.
                parameterIdentifierToFullyQualifiedAppId[parameter.Identifier] = fullyQualifiedAppId;
            }

            HasParameters |= parameters.Count > 0;
        }

        public void AddVirtualParameters(string appName, uint fullyQualifiedAppId,
            ICollection<VirtualParameter> virtualParameters)
        {
            AddApplication(appName, fullyQualifiedAppId);
            this.virtualParameterStorage.AddRange(appName, fullyQualifiedAppId, virtualParameters);
            foreach (var virtualParameter in virtualParameters)
            {
                parameterIdentifierToFullyQualifiedAppId[virtualParameter.Identifier] = fullyQualifiedAppId;
            }

            HasVirtualParameters |= virtualParameters.Count > 0;
        }

        public IReadOnlyCollection<ApplicationGroup> GetApplicationGroups(string appName, uint fullyQualifiedAppId)
            => this.applicationGroupStorage.Get(appName, fullyQualifiedAppId).ToImmutableList();

        public uint GetApplicationId(Parameter parameter)
        {
            // An unknown identifier yields 0, so a caller cannot tell a missing entry from a
            // genuine app id of 0.
            return parameterIdentifierToFullyQualifiedAppId.TryGetValue(parameter.Identifier, out var id) ? id : 0U;
        }

        public uint GetApplicationId(EventDefinition eventDefinition)
        {
            return eventIdToFullyQualifiedAppId.TryGetValue(eventDefinition.EventId, out var id) ? id : 0U;
        }

        public virtual IReadOnlyCollection<uint> GetApplicationIds(string appName)
            => this.applicationIds.TryGetValue(appName, out var ids) ? ids : Array.Empty<uint>();

        /// <inheritdoc />
        public virtual IReadOnlyDictionary<string, IReadOnlyCollection<uint>> GetApplications()
            => this.applicationIds.ToImmutableDictionary(x => x.Key, x => (IReadOnlyCollection<uint>)x.Value.AsReadOnly());

        /// <summary>
        /// The result is defined only when every matching entry agrees; no match or entries that
        /// differ both give Unknown rather than choosing one.
        /// </summary>
        public ByteOrder GetByteOrder(byte controllerId, uint startAddress, uint endAddress)
        {
            var byteOrders = this.bufferByteOrderStorage.Get(controllerId, startAddress, endAddress);
            // For example, two matching entries that are both the same order return that order,
            // while one Big and one Little entry return Unknown.
            return byteOrders.Count switch
            {
                0 => ByteOrder.Unknown,
                var count when byteOrders.Select(x => x.ByteOrder).Distinct().Count() > 1 => ByteOrder.Unknown,
                _ => byteOrders.First().ByteOrder
            };
        }

        public (uint minChannelId, uint maxChannelId) GetChannelIdRange()
            => HasChannels ? this.channelInfoStorage.GetIdRange() : (Min: 0, Max: 0);

        public ChannelInfo GetChannelInfo(uint channelId)
            => HasChannels ? this.channelInfoStorage.Get(channelId) : null;

        public IReadOnlyCollection<ChannelInfo> GetChannelInfos(string appName, byte controllerId, uint address)
            => HasChannels
                ? this.channelInfoStorage.Get(appName, controllerId, address)
                : Array.Empty<ChannelInfo>();

        public IReadOnlyCollection<ChannelInfo> GetChannelInfos(uint tableId, ulong interval)
            => this.channelInfoStorage.Get(tableId, interval);

        public IReadOnlyCollection<ChannelInfo> GetChannelInfos(byte controllerId, uint startAddress,
            uint endAddress)
            => HasChannels
                ? this.channelInfoStorage.Get(controllerId, startAddress, endAddress)
                : Array.Empty<ChannelInfo>();

        /// <inheritdoc />
        public IReadOnlyCollection<ChannelInfo> GetChannelInfos(string appName, uint fullyQualifiedAppId)
            => HasChannels
                ? this.channelInfoStorage.Get(appName, fullyQualifiedAppId)
                : Array.Empty<ChannelInfo>();

        public IValueConversion GetConversion(string conversionName)
            => HasConversions ? this.conversionStorage.Get(conversionName) : null;

        public IReadOnlyCollection<IValueConversion> GetConversions(string appName, uint fullyQualifiedAppId)
            => HasConversions ? this.conversionStorage.Get(appName, fullyQualifiedAppId) : Array.Empty<IValueConversion>();

        public IReadOnlyCollection<ErrorDefinition> GetErrorDefinitions(string parameterIdentifier)
            => HasErrorDefinitions ? this.errorDefinitionStorage.Get(parameterIdentifier) : Array.Empty<ErrorDefinition>();

        /// <inheritdoc />
        public IReadOnlyCollection<ErrorDefinition> GetErrorDefinitions(string appName, uint fullyQualifiedAppId)
            => HasErrorDefinitions ? this.errorDefinitionStorage.Get(appName, fullyQualifiedAppId) : Array.Empty<ErrorDefinition>();

        /// <summary>
        /// Returns null until a non-empty batch of events has been added.
        /// </summary>
        public EventDefinition GetEvent(ushort eventId) => HasEventDefinitions ? this.eventDefinitionStorage.Get(eventId) : null;

        /// <inheritdoc />
        public IReadOnlyCollection<EventDefinition> GetEventDefinitions(
            string appName,
            uint fullyQualifiedAppId)
            => HasEventDefinitions ? this.eventDefinitionStorage.Get(appName, fullyQualifiedAppId) : Array.Empty<EventDefinition>();

        public Parameter GetParameter(string appName, uint fullyQualifiedId, string parameterId)
            => HasParameters ? this.parameterStorage.Get(appName, fullyQualifiedId, parameterId) : null;

        public IReadOnlyCollection<ParameterGroup> GetParameterGroups()
            => this.parameterGroupStorage.Get().ToImmutableList();

        public IReadOnlyCollection<ParameterGroup> GetParameterGroups(
            string appName,
            uint fullyQualifiedAppId)
            => this.parameterGroupStorage.Get(appName, fullyQualifiedAppId).ToImmutableList();

        public IReadOnlyCollection<Parameter> GetParameters(byte controllerId, uint address)
            => HasParameters ? this.parameterStorage.Get(controllerId, address) : Array.Empty<Parameter>();

        public IReadOnlyCollection<Parameter> GetParameters(string appName, uint fullyQualifiedAppId)
            => HasParameters ? this.parameterStorage.Get(appName, fullyQualifiedAppId) : Array.Empty<Parameter>();

        public IReadOnlyCollection<VirtualParameter> GetVirtualParameters(string appName, uint fullyQualifiedAppId)
            => HasVirtualParameters
                ? this.virtualParameterStorage.Get(appName, fullyQualifiedAppId)
                : Array.Empty<VirtualParameter>();

        public bool HasChannels { get; private set; }

        public bool HasVirtualParameters { get; private set; }

        public bool HasParameters { get; private set; }

        public bool HasConversions { get; private set; }

        public bool HasEventDefinitions { get; private set; }

        public bool HasErrorDefinitions { get; private set; }

        #endregion IConfigurable

        /// <summary>
        /// Keeps each app name's id list free of duplicates in first-added order, creating the list
        /// on the name's first use.
        /// </summary>
        private void AddApplication(string appName, uint fullyQualifiedAppId)
        {
            if (!this.applicationIds.TryGetValue(appName, out var ids))
            {
                ids = new List<uint>();
                this.applicationIds[appName] = ids;
            }

            // Re-adding an existing name/id pair is a no-op, which is why every Add method can
            // call this freely.
            if (ids.Contains(fullyQualifiedAppId))
            {
                return;
            }

            ids.Add(fullyQualifiedAppId);
        }
    }
}
