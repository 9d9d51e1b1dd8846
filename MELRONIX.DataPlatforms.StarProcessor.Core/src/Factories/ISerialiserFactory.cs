/*
 * Contract for building the two top-level serialisers, one for configuration data and one for Pgv
 * data.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Pgv;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Factories
{
    public interface ISerialiserFactory
    {
        IConfigSerialiser CreateConfigSerialiser();

        IPgvSerialiser CreatePgvSerialiser();
    }
}
