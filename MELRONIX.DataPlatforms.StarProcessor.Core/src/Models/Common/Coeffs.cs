/*
 * Holds six coefficients, a to f, each twice: as a string written to an XML element of the same
 * name, and as a double that XmlIgnore keeps out of XML.
 */
using System.Xml.Serialization;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class Coeffs
{
    [XmlElement("a")]
    public string a;
    /// <summary>
    /// Nothing in this class links the pairs, so setting a string leaves its Raw double unchanged.
    /// </summary>
    [XmlIgnore]
    public double aRaw;

    [XmlElement("b")]
    public string b;
    [XmlIgnore]
    public double bRaw;
    
    [XmlElement("c")]
    public string c;
    [XmlIgnore]
    public double cRaw;

    [XmlElement("d")]
    public string d;
    [XmlIgnore]
    public double dRaw;

    [XmlElement("e")]
    public string e;
    [XmlIgnore]
    public double eRaw;

    [XmlElement("f")]
    public string f;
    [XmlIgnore]
    public double fRaw;
}
