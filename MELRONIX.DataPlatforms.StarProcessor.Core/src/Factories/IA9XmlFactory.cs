/*
 * Contract for a factory that turns a Config model into a ConfigXml and a Pgv model into a PgvXml,
 * both from the A9 XML model namespaces.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Xml.A9.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Factories
{
    public interface IA9XmlFactory
    {
        ConfigXml CreateConfigXml(Config config);
        PgvXml CreatePgvXml(Pgv pgv);
    }
}
