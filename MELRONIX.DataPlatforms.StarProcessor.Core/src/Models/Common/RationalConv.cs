using System.ComponentModel;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

/// <summary>
/// A rational conversion; only Conv and Coeffs are serialised.
/// </summary>
public class RationalConv
{
    /// <summary>
    /// <c>Conv</c> holds a lot of user-editable information (which is why we expose it at this level
    /// of <c>RationalConv</c>). We expose details such as Name, Format, Description, etc like we would
    /// in Atlas).
    /// </summary>
    public Conv? Conv { get; set; }

    [XmlIgnore]
    public bool GainOffset { get; set; }

    [XmlIgnore]
    public ushort Schema { get; set; }
    [XmlElement("Coeffs")]
    public Coeffs? Coeffs { get; set; } = new();
}
