/*
 * Configuration identified by a numeric config id, which answers which application ids belong to
 * an application name. The names "CANP" and "VIRT" always map to the config id itself. Other names
 * come from the name-to-id dictionary passed to the constructor, or from the base configuration
 * when none was given.
 */
using System.Collections.Immutable;
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Models
{
    public class CfgConfiguration : Configuration
    {
        /// <summary>
        /// Stays null when the single-argument constructor is used; GetApplications then falls back
        /// to the base class mapping.
        /// </summary>
        private readonly Dictionary<string, uint> applicationNamesToFullyQualifiedIds;

        public CfgConfiguration(uint configId)
        {
            ConfigId = configId;
            Identity = ConfigIdExtensions.GetCfgConfigurationIdentity(configId);
        }

        /// <summary>
        /// Chains to the first constructor, so ConfigId and Identity are set before the dictionary
        /// is stored.
        /// </summary>
        public CfgConfiguration(uint configId, Dictionary<string, uint> applicationNamesToFullyQualifiedIds) : this(configId)
        {
            this.applicationNamesToFullyQualifiedIds = applicationNamesToFullyQualifiedIds;
        }

        public uint ConfigId { get; }

        /// <summary>
        /// "CANP" and "VIRT" are matched ordinally and case-sensitively without building the
        /// dictionary. An unknown name gives an empty collection, not null.
        /// </summary>
        public override IReadOnlyCollection<uint> GetApplicationIds(string appName)
        {
            if (appName.Equals("CANP"))
            {
                return new List<uint>() { ConfigId };
            }

            if (appName.Equals("VIRT"))
            {
                return new List<uint>() { ConfigId };
            }

            return GetApplications().TryGetValue(appName, out var ids) ? ids : Array.Empty<uint>();
        }

        public override IReadOnlyDictionary<string, IReadOnlyCollection<uint>> GetApplications()
        {
            // Each single id is wrapped in a one-element list so both sources end up with the same
            // value shape.
            var retVal = applicationNamesToFullyQualifiedIds != null
                ? applicationNamesToFullyQualifiedIds.ToDictionary(x => x.Key, x => new List<uint> { x.Value })
                : base.GetApplications().ToDictionary(x => x.Key, x => x.Value.ToList());

            // These assignments overwrite any "CANP" or "VIRT" entry from the source mapping, so
            // those two names always resolve to ConfigId.
            retVal["CANP"] = new List<uint>(1) { ConfigId };
            retVal["VIRT"] = new List<uint>(1) { ConfigId };

            // Returns a new immutable snapshot on each call; callers cannot change the stored
            // mapping through it.
            return retVal.ToImmutableDictionary(x => x.Key, x => x.Value.AsReadOnly() as IReadOnlyCollection<uint>);
        }
    }
}
