/*
 * Describes a named group of an application that can contain child groups, forming a tree through
 * Groups. JsonInclude lets System.Text.Json serialise these public readonly fields, which it skips
 * by default.
 */
using System.Text.Json.Serialization;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public class GroupCalcInfo
{
    [JsonInclude]
    public readonly string AppName;
    [JsonInclude]
    public readonly string Description;
    [JsonInclude]
    public readonly GroupCalcInfo[] Groups;
    [JsonInclude]
    public readonly string      Identifier;
    [JsonInclude]
    public readonly string      Name;

    public GroupCalcInfo(string identifier, string name, string appName, string description, GroupCalcInfo[] groups)
    {
        AppName = appName;
        Description = description;
        Groups = groups;
        Identifier = identifier;
        Name = name;
    }

    /// <summary>
    /// Returns only Identifier, so string output shows no name or app.
    /// </summary>
    public override string ToString()
    {
        return Identifier;
    }
}
