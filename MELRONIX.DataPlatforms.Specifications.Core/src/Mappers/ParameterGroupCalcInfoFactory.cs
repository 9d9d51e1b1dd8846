/*
 * Builds a tree of GroupCalcInfo from flat parameter groups. The first pass creates a mutable node
 * for each group keyed by identifier. The second pass attaches each group's listed sub-groups
 * under it and removes those sub-groups from the set of roots. One top node per app name then
 * gathers the roots of that app, and the mutable tree is copied recursively into immutable
 * GroupCalcInfo objects. The CAN and virtual variants call Create with a single app entry under
 * key 0.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using System.Linq;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers;

internal class ParameterGroupCalcInfoFactory : IParameterGroupCalcInfoFactory
{
    public IReadOnlyList<GroupCalcInfo> Create(IReadOnlyDictionary<string, ParamGroup> groups, IReadOnlyDictionary<ushort, string> appGroups)
    {
        // groupCalcInfos holds every node, while parentGroups starts with every node and ends
        // holding only those that are never listed as a sub-group, which are the roots.
        var groupCalcInfos = new Dictionary<string, MutableGroupCalcInfo>();
        var parentGroups = new Dictionary<string, MutableGroupCalcInfo>();
        foreach (var parameterGroup in groups.Values)
        {
            // The third argument is the group's comment and becomes Description; the fourth is the
            // app name looked up by AppId, and the lookup throws if that AppId has no entry.
            var groupCalcInfo = new MutableGroupCalcInfo(parameterGroup.IdObject.Identifier,
                                                         parameterGroup.Name,
                                                         parameterGroup.Comment,
                                                         appGroups[parameterGroup.IdObject.AppId],
                                                         new List<MutableGroupCalcInfo>());
            // Groups sharing an identifier overwrite each other, so the last one enumerated is
            // kept.
            groupCalcInfos[groupCalcInfo.Identifier] = groupCalcInfo;
            parentGroups[groupCalcInfo.Identifier] = groupCalcInfo;
        }

        foreach (var parameterGroup in groups.Values)
        {
            if (parameterGroup.ParamGroups.Count == 0)
            {
                continue;
            }

            var subGroupIndentifiers = parameterGroup.ParamGroups.Select(subGroup => subGroup.Identifier);
            foreach (var identifier in subGroupIndentifiers)
            {
                // Each sub-group identifier must be the identifier of a group in groups, or the
                // lookup throws; a group listed under two parents appears in both child lists.
                groupCalcInfos[parameterGroup.IdObject.Identifier].GroupCalcInfos.Add(groupCalcInfos[identifier]);
                parentGroups.Remove(identifier);
            }
        }

        // One top node is made for each app name value, with its identifier, name and app name all
        // equal to that name, and with the roots of that app as children.
        var result = appGroups.Values
                              .Select(x =>
                              {
                                  // For example, "VIRT" gets the description "Virtual Parameters",
                                  // while "CANP" keeps "CANP".
                                  var description = x == "VIRT" ? "Virtual Parameters" : x;
                                  return new MutableGroupCalcInfo(x,
                                      x,
                                      description,
                                      x,
                                      parentGroups.Values.Where(y => y.AppName == x).ToList());
                              })
                              .Select(CreateGroupCalcInfo);
        // The Select is lazy; spreading it into a collection runs the conversion once here.
        return [.. result];
    }

    public IReadOnlyList<GroupCalcInfo> CreateCanGroupCalcInfos(IReadOnlyDictionary<string, ParamGroup> groups)
    {
        // Every group's AppId must be 0, because that is the only key in the map.
        return Create(groups, new Dictionary<ushort, string> { { 0, "CANP" } });
    }

    public IReadOnlyList<GroupCalcInfo> CreateVirtualGroupCalcInfos(IReadOnlyDictionary<string, ParamGroup> groups)
    {
        // Mutates the groups passed in, so "G1" becomes "G1:VIRT"; the dictionary keys are left as
        // they were, and Create reads only IdObject.Identifier.
        var paramGroups = UpdateGroupNamesWithAppName(groups, "VIRT");
        return Create(paramGroups, new Dictionary<ushort, string> { { 0, "VIRT" } });
    }

    private GroupCalcInfo CreateGroupCalcInfo(MutableGroupCalcInfo mutableGroupCalcInfo)
    {
        var childGroups = new List<GroupCalcInfo>();

        // A leaf returns an empty child list. Deeper nodes recurse once per level, so sub-group
        // links that form a loop would recurse without end.
        if (mutableGroupCalcInfo.GroupCalcInfos.Count == 0)
        {
            return new GroupCalcInfo(mutableGroupCalcInfo.Identifier,
                                     mutableGroupCalcInfo.Name,
                                     mutableGroupCalcInfo.AppName,
                                     mutableGroupCalcInfo.Description,
                                     [.. childGroups]);
        }

        childGroups.AddRange(mutableGroupCalcInfo.GroupCalcInfos.Select(CreateGroupCalcInfo));

        return new GroupCalcInfo(mutableGroupCalcInfo.Identifier,
                                 mutableGroupCalcInfo.Name,
                                 mutableGroupCalcInfo.AppName,
                                 mutableGroupCalcInfo.Description,
                                 [.. childGroups]);
    }

    private static IReadOnlyDictionary<string, ParamGroup> UpdateGroupNamesWithAppName(IReadOnlyDictionary<string, ParamGroup> paramGroups, string appName)
    {
        foreach (var paramGroup in paramGroups.Select(x => x.Value))
        {
            // Both the group's own identifier and its sub-group references get the same suffix, so
            // the links still match when Create resolves them.
            paramGroup.IdObject.Identifier += ":" + appName;
            foreach (var subGroup in paramGroup.ParamGroups)
            {
                subGroup.Identifier += ":" + appName;
            }
        }

        return paramGroups;
    }

    private sealed class MutableGroupCalcInfo(string identifier, string name, string description, string appName, List<MutableGroupCalcInfo> groupCalcInfos)
    {
        public readonly string AppName = appName;
        public readonly string Description = description;
        public readonly List<MutableGroupCalcInfo> GroupCalcInfos = groupCalcInfos;
        public readonly string Identifier = identifier;
        public readonly string Name = name;
    }
}
