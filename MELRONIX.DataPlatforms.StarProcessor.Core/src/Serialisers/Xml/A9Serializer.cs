/*
 * Converts between model objects and XML text for the A9 format. DeserialisePgvXml adjusts boolean
 * text, then reads a PgvXml object with XmlSerializer. Each GenerateXml overload builds an XML
 * model through the injected A9XmlFactory and serialises it to a string. It then rewrites each
 * line (encoding name, two small exponents, boolean casing, self-closing tags) and loads the
 * result into an XmlDocument. The config overload also drops C_None conversions, renames zero
 * Scaling elements and leaves out some empty Block and Channel lines.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using MELRONIX.DataPlatforms.StarProcessor.Core.Factories;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Xml;

internal class A9Serializer
{
    private readonly A9XmlFactory a9Factory;

    public A9Serializer(A9XmlFactory a9Factory)
    {
        this.a9Factory = a9Factory;
    }

    public Models.Xml.A9.Pgv.PgvXml DeserialisePgvXml(string pgvXmlString)
    {
        //This is required as A9 system boolean names and properties are very strict troublesome when 
        //generate from c#
        pgvXmlString = pgvXmlString
            .Replace("MinLoggingEnabled>False<", "MinLoggingEnabled>false<")
            .Replace("MinLoggingEnabled>True<", "MinLoggingEnabled>true<");
        
        // XmlSerializer parses booleans with XML Schema rules, which accept lowercase true and
        // false, so the capitalised forms lowered above would otherwise fail to parse.
        var pgvSerializer = new XmlSerializer(typeof(Models.Xml.A9.Pgv.PgvXml));

        using var reader = new MemoryStream(Encoding.UTF8.GetBytes(pgvXmlString));
        var pgvXml = (Models.Xml.A9.Pgv.PgvXml)pgvSerializer.Deserialize(reader);

        return pgvXml;
    }

    public XmlDocument GenerateXml(Config config)
    {
        var configXml = a9Factory.CreateConfigXml(config);

        // Null-conditional access skips a missing section or conversion list; every conversion
        // named C_None is removed before serialising.
        configXml.VirtualParameterSectionXml?.Conversions?.RemoveAll(
            x => x.Name.Equals("C_None"));

        var configSerializer = new XmlSerializer(typeof(Models.Xml.A9.Cfg.ConfigXml));

        var xmlSerializerNamespace = new XmlSerializerNamespaces();
        // An empty prefix and namespace stop the serializer from writing its default xmlns
        // declarations on the root element.
        xmlSerializerNamespace.Add("", "");

        var stringWriter = new StringWriter();

        configSerializer.Serialize(stringWriter, configXml, xmlSerializerNamespace);
        var configXmlString = stringWriter.GetStringBuilder().ToString();

        var configXmlStringLines = configXmlString.Split([Environment.NewLine], StringSplitOptions.None);
        var outputStringBuilder = new StringBuilder();
        foreach (var line in configXmlStringLines)
        {
            var outputConfigXmlLine = line;
            // Serialising to a StringWriter declares utf-16 in the XML declaration, and this swaps
            // it for UTF-8. Every replacement here acts on the whole line's text, not only on
            // values.
            outputConfigXmlLine = outputConfigXmlLine.Replace("utf-16", "UTF-8");
            // Only these two exponents are reformatted; for example, 1E-09 becomes 1.000000e-009.
            outputConfigXmlLine = outputConfigXmlLine.Replace("1E-09", "1.000000e-009");
            outputConfigXmlLine = outputConfigXmlLine.Replace("1E-06", "1.000000e-006");
            outputConfigXmlLine = outputConfigXmlLine.Replace("true", "True");
            outputConfigXmlLine = outputConfigXmlLine.Replace("false", "False");

            //the A9 when adding '<Scaling />' will show '<Scaling>0</Scaling>', which is not valid and
            //breaks the A9 config
            outputConfigXmlLine = outputConfigXmlLine.Replace("<Scaling>0</Scaling>", "<ModifyCount>0</ModifyCount>");

            // When skipLine stays true, the line is kept. It becomes false, and the line is
            // dropped, when the line holds an empty Block08 to Block15 or Channel08 to Channel15
            // element. For example, i = 9 gives iformat "09", so a line containing Block09 /> is
            // left out.
            var skipLine = true;
            for (var i = 8; i < 16; ++i)
            {
                var iformat = i.ToString("D2");
                if (outputConfigXmlLine.Contains("Block" + iformat + " />"))
                {
                    skipLine = false;
                }
                else if (outputConfigXmlLine.Contains("Channel" + iformat + " />"))
                {
                    skipLine = false;
                }
            }

            if (skipLine)
            {
                // Self-closing tags are expanded into an open and close pair. For "  <Gain />",
                // start is the index of <, end is the first space after it, values is Gain, and
                // the line becomes "  <Gain></Gain>".
                if (outputConfigXmlLine.EndsWith(" />"))
                {
                    var start = outputConfigXmlLine.IndexOf("<", StringComparison.Ordinal);
                    var end = outputConfigXmlLine.IndexOf(" ", start, StringComparison.Ordinal);
                    if (start != -1 && end != -1)
                    {
                        var values = outputConfigXmlLine.Substring(start + 1, end - start - 1);
                        outputConfigXmlLine = outputConfigXmlLine.Replace(" />",
                            $"></{values}>");
                    }
                }

                outputStringBuilder.AppendLine(outputConfigXmlLine);
            }
        }

        var outputDocument = new XmlDocument();
        // LoadXml parses the rewritten text, so a line edit that breaks well-formedness throws
        // here.
        outputDocument.LoadXml(outputStringBuilder.ToString());

        return outputDocument;
    }

    public XmlDocument GenerateXml(MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv.Pgv pgv)
    {
        var pgvXml = this.a9Factory.CreatePgvXml(pgv);

        var pgvSerializer = new XmlSerializer(typeof(Models.Xml.A9.Pgv.PgvXml));

        var pgvXmlSerializerNamespaces = new XmlSerializerNamespaces();
        pgvXmlSerializerNamespaces.Add("", "");

        var pgvStringWriter = new StringWriter();

        pgvSerializer.Serialize(pgvStringWriter, pgvXml, pgvXmlSerializerNamespaces);
        var pgvXmlString = pgvStringWriter.GetStringBuilder().ToString();

        var lines = pgvXmlString.Split([Environment.NewLine], StringSplitOptions.None);
        var outputStringBuilder = new StringBuilder();
        foreach (var line in lines)
        {
            var outputConfigXmlLine = line;
            outputConfigXmlLine = outputConfigXmlLine.Replace("utf-16", "UTF-8");
            outputConfigXmlLine = outputConfigXmlLine.Replace("1E-09", "1.000000e-009");
            outputConfigXmlLine = outputConfigXmlLine.Replace("1E-06", "1.000000e-006");
            outputConfigXmlLine = outputConfigXmlLine.Replace("true", "True");
            outputConfigXmlLine = outputConfigXmlLine.Replace("false", "False");
            // This is the same expansion of self-closing tags as in the config overload, but this
            // overload drops no lines and does not rename Scaling.
            if (outputConfigXmlLine.EndsWith(" />"))
            {
                var start = outputConfigXmlLine.IndexOf("<", StringComparison.Ordinal);
                var end = outputConfigXmlLine.IndexOf(" ", start, StringComparison.Ordinal);
                if (start != -1 && end != -1)
                {
                    var values = outputConfigXmlLine.Substring(start + 1, end - start - 1);
                    outputConfigXmlLine = outputConfigXmlLine.Replace(" />",
                        $"></{values}>");
                }
            }

            outputStringBuilder.AppendLine(outputConfigXmlLine);
        }

        var outputDocument = new XmlDocument();
        outputDocument.LoadXml(outputStringBuilder.ToString());

        return outputDocument;
    }
}
