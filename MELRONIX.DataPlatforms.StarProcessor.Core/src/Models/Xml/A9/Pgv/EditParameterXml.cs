/*
 * Extends the parameter XML with an address and an edit data type, given Order values 1000 and
 * 1010. EditDataType is serialised under the element name Type, the same name the inherited Type
 * element uses.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

public class EditParameterXml : ParameterXml
{
    [DefaultValue("")]
    [XmlElement("Address", Order = 1000)]
    public string? Address { get; set; }

    [DefaultValue("")]
    [XmlElement("Type", Order = 1010)]
    public string? EditDataType { get; set; }

    /// <summary>
    /// Converts the wrapped measurement parameter with resolution, bit-shift and array-size output
    /// all cleared, then copies each field of that result into a new EditParameterXml before adding
    /// the two edit-only values.
    /// </summary>
    public static EditParameterXml Convert(Models.Pgv.EditParam editParam)
    {
        // Edit parameter data types are unusual.. they might not be in the shown data types
        // These should output the underlying identifier instead.

        ParameterXml parameterXml = ParameterXml.Convert(editParam.MeasParam, includeResolution: false, includeBitShiftInfo: false, includeArraySize: false);

        // Address is written as eight uppercase hex digits, e.g. 0x1000 becomes "0x00001000".
        // EditDataType takes the record layout's identifier.
        return new EditParameterXml()
        {
            Type = parameterXml.Type,
            Name = parameterXml.Name,
            Identifier = parameterXml.Identifier,
            Group = parameterXml.Group,
            GroupDescription = parameterXml.GroupDescription,
            DataTypeEnum = parameterXml.DataTypeEnum,
            Conversion = parameterXml.Conversion,
            Properties = parameterXml.Properties,
            Display = parameterXml.Display,
            Expression = parameterXml.Expression,
            Units = parameterXml.Units,
            // For some reason, these attributes come last
            Address = $"0x{editParam.Address:X8}",
            EditDataType = editParam.RecordLayoutHolder.Identifier,
        };
    }
}
