/*
 * Indexes application groups by name and then by application id, so callers can fetch the groups
 * stored for one name and id pair. AddRange merges each batch into the shared nested map, and Get
 * reads from it, returning an empty array when either key is absent.
 */
using MELRONIX.DataPlatforms.StarProcessor.Ecu.Models;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Storage
{
    internal class ApplicationGroupStorage : IApplicationGroupStorage
    {
        /// <summary>
        /// The outer key is the group Name, and the inner key is AppId, with a null AppId stored
        /// under 0.
        /// </summary>
        private readonly Dictionary<string, Dictionary<uint, List<ApplicationGroup>>> applicationGroups = new Dictionary<string, Dictionary<uint, List<ApplicationGroup>>>();

        public void AddRange(IEnumerable<ApplicationGroup> applicationGroups)
        {
            foreach (var groupedByAppName in applicationGroups.GroupBy(x => x.Name))
            {
                if (!this.applicationGroups.TryGetValue(groupedByAppName.Key, out var idApplicationGroupDic))
                {
                    idApplicationGroupDic = new Dictionary<uint, List<ApplicationGroup>>();
                    this.applicationGroups[groupedByAppName.Key] = idApplicationGroupDic;
                }

                foreach (var groupedByAppId in groupedByAppName.GroupBy(x => x.AppId))
                {
                    if (!idApplicationGroupDic.TryGetValue(groupedByAppId.Key ?? 0, out var groups))
                    {
                        groups = new List<ApplicationGroup>();
                        idApplicationGroupDic[groupedByAppId.Key ?? 0] = groups;
                    }

                    // Union keeps the stored groups first and appends incoming ones not equal to
                    // any of them. For example, stored [A, B] plus incoming [B, C] gives [A, B,
                    // C]. The entry is replaced by this new list.
                    idApplicationGroupDic[groupedByAppId.Key ?? 0] = groups.Union(groupedByAppId).Distinct().ToList();
                }
            }
        }

        public IReadOnlyCollection<ApplicationGroup> Get(string appName, uint fullyQualifiedId)
        {
            if (!applicationGroups.TryGetValue(appName, out var dic))
            {
                return new ApplicationGroup[] { };
            }

            if (!dic.TryGetValue(fullyQualifiedId, out var groups))
            {
                return new ApplicationGroup[] { };
            }

            return groups;
        }
    }
}
