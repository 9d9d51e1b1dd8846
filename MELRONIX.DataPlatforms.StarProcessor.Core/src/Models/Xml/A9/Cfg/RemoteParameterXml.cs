/*
 * Converts one remote parameter into XML. The flag and ELCB index become hex strings, and the
 * measurement parameter goes through ParameterXml.Convert with all three flags false. Each of the
 * rational, table and text conversions the source holds is converted as well.
 */
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils.Xml;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;

public class RemoteParameterXml
{

    [XmlElement("ELCBIndex", Order = 2)]
    public string ElcbIndex { get; set; }

    [XmlElement("Flag", Order = 1)]
    public string Flag { get; set; }

    [XmlElement("Parameter", Order = 3)]
    public ParameterXml Parameter { get; set; }

    [XmlElement("RationalFunction", Order = 4)]
    public RationalConvXml RationalConv { get; set; }

    [XmlElement("TableEnum", Order = 5)]
    public TableConvXml TableConv { get; set; }

    [XmlElement("TextEnum", Order = 6)]
    public TextConvXml TextConv { get; set; }

    public static RemoteParameterXml Convert(RemoteParam remoteParam)
    {
        var remoteParameterXml = new RemoteParameterXml();
        // X4 pads to at least four upper-case hex digits, so a FlagWord of 255 is written as
        // "0x00FF".
        remoteParameterXml.Flag = $"0x{remoteParam.FlagWord:X4}";
        remoteParameterXml.ElcbIndex = $"0x{remoteParam.ParamELCBIndex:X4}";
        remoteParameterXml.Parameter = ParameterXml.Convert(remoteParam.MeasParam, false, false, false);
        // Each conversion kind is filled only if the source has it, and the others stay null and
        // are omitted. ConfigParameterDetailsSectionXml later fills RationalConv for parameters
        // that end up with none.
        remoteParameterXml.RationalConv = remoteParam.Conv.RationalConv == null ? null : new RationalConvXml(remoteParam.Conv.RationalConv);
        remoteParameterXml.TableConv = remoteParam.Conv.TableConv == null ? null : new TableConvXml(remoteParam.Conv.TableConv);
        remoteParameterXml.TextConv = remoteParam.Conv.TextConversions == null ? null : new TextConvXml(remoteParam.Conv);
        return remoteParameterXml;
    }
}
