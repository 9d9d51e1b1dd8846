using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Licence.Core.Entities;

//Class is used to generate a licence for the data platforms
[ExcludeFromCodeCoverage]
internal class AdsConsortium 
{
    /// <summary>
    /// Consortium data copied into the licence XML as Consortium and Member elements.
    /// </summary>
    public AdsConsortium(ushort id, string name, AdsMember[] members)
    {
        Id = id;
        Name = name;
        Members = members;
    }

    /// <summary>
    /// Each member becomes one Member element inside its Consortium element.
    /// </summary>
    public AdsMember[] Members { get; set; }
    public ushort Id { get; set; }
    public string Name { get; set; }
}
