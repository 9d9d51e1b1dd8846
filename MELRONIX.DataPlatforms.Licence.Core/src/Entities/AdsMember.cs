using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Licence.Core.Entities;

//Class is used to generate a licence for the data platforms
[ExcludeFromCodeCoverage]
internal class AdsMember
{
    /// <summary>
    /// Owner or consortium member data written into the licence XML as Name and Id attributes.
    /// </summary>
    public AdsMember(ushort id, string name)
    {
        Id = id;
        Name = name;
    }

    public ushort Id { get; set; }
    public string Name { get; set; }
}
