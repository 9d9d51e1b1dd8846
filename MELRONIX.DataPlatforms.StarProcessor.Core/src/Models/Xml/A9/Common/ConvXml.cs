/*
 * Maps a conversion rule onto the XML shape for its kind. ConvXml holds the common Name,
 * Description, Format, Units and Default fields, and Convert picks a subclass by testing IsFree,
 * IsRational, IsTable and IsText in that order. FreeConvXml adds the formula expressions. The
 * serialiser writes elements by their Order values, not by declaration order.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;

// Note: The order in which these elements appear are the same as expected by the A9 TOOL
//       This is not the same as the order of which it will be XMLised (which is the Order specified in the attirbutes below)
// TOOL in this reference mean CAST.exe.
public class ConvXml
{
    /// <summary>
    /// Null or whitespace-only inputs become empty strings. For Units, an empty string then matches
    /// its DefaultValue, so the serialiser leaves that element out.
    /// </summary>
    public ConvXml(string? name, string? description, string? format, string? units, string? defaultValue)
    {
        Name = string.IsNullOrWhiteSpace(name) ? string.Empty : name;
        Description = string.IsNullOrWhiteSpace(description) ? string.Empty : description;
        Format = string.IsNullOrWhiteSpace(format) ? string.Empty : format;
        Units = string.IsNullOrWhiteSpace(units) ? string.Empty : units;
        Default = string.IsNullOrWhiteSpace(defaultValue) ? string.Empty : defaultValue;
    }

    /// <summary>
    /// Gives the subclasses' parameterless constructors a base to call without supplying any field
    /// values.
    /// </summary>
    protected ConvXml()
    {
    }

    [XmlElement("Default", Order = 5)]
    public string? Default { get; set; }

    [XmlElement("Description", Order = 2)]
    public string? Description { get; set; }

    [XmlElement("Format", Order = 3)]
    public string? Format { get; set; }

    [XmlElement("Name", Order = 1)]
    public string? Name { get; set; }

    [DefaultValue("")]
    [XmlElement("Units", Order = 4)]
    public string? Units { get; set; }

    public static ConvXml Convert(Conversion conversion)
    {
        // The first flag that is true wins, so a conversion that reports several kinds takes the
        // earliest branch in this chain; if no flag is true, the method throws.
        if (conversion.IsFree)
        {
            return new FreeConvXml(conversion.FreeConversion);
        }
        else if (conversion.IsRational)
        {
            return new RationalConvXml(conversion.RationalConv);
        }
        else if (conversion.IsTable)
        {
            return new TableConvXml(conversion.TableConv);
        }
        else if (conversion.IsText)
        {
            return new TextConvXml(conversion.TextConversion);
        }
        else
        {
            throw new NotImplementedException("Conversion type not implemented");
        }
    }
}

#region Specific Implementations

public class FreeConvXml : ConvXml
{
    public FreeConvXml(FreeConv conv)
        : base(conv.Conv.Identifier, conv.Conv.Comment, conv.Conv.Format, conv.Conv.Units, conv.Conv.DefaultValue)
    {
        Expressions = [];

        // The formula is added before the inverse, and each only when non-blank, so the list holds
        // zero, one or two Expression elements. If only the inverse is set, it is the sole entry
        // and its position no longer shows its role.
        if (!string.IsNullOrWhiteSpace(conv.FDLIdentFormula.Expression))
        {
            Expressions.Add(conv.FDLIdentFormula.Expression);
        }

        if (!string.IsNullOrWhiteSpace(conv.FDLIdentInverse.Expression))
        {
            Expressions.Add(conv.FDLIdentInverse.Expression);
        }
    }

    private FreeConvXml() : base()
    { }

    [XmlElement("Expression", Order = 6)]
    public List<string>? Expressions { get; set; }
}
#endregion
