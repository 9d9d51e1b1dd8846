/*
 * Describes one conversion by its identifier, description, format and default, written under the
 * XML names Name, Description, Format and Default, with optional rational, table and text-value
 * forms.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class Conv
{
    /// <summary>
    /// This property sits at the top side of the conversion
    /// </summary>
    [XmlElement(ElementName = "Name")]
    public string Identifier { get; set; }

    [XmlElement(ElementName = "Description")]
    public string Comment { get; set; }

    [XmlElement(ElementName = "Format")]
    public string Format { get; set; }

    [XmlElement(ElementName = "Default")]
    public string DefaultValue { get; set; }

    /// <summary>
    /// The id object, option flags, populated state, schema and units are all XmlIgnored, so they
    /// are lost on an XML round trip.
    /// </summary>
    [XmlIgnore]
    public IdObject? IdObject { get; set; }

    [XmlIgnore]
    public uint OptionsFlags { get; set; }

    [XmlIgnore]
    public bool Populated { get; set; }

    public RationalConv? RationalConv { get; set; }

    [XmlIgnore]
    public uint Schema { get; set; }

    public TableConv? TableConv { get; set; }

    /// <summary>
    /// Maps raw integer values to text labels and is serialised as a list of key-value pairs.
    /// </summary>
    public List<SerializableKeyValuePair<ulong, string>>? TextConversions { get; set; }

    [XmlIgnore]
    public string? Units { get; set; }
}
