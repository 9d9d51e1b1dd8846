/*
 * Lookup contract that returns a loaded Config for a numeric configuration ID.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Repositories;
public interface IConfigRepository
{
    Config GetConfig(long configId);
}
