/*
 * Holds an application's 16-bit identifier and version, both starting at zero.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class Application
{
    public ushort Id = 0;

    public ushort Version = 0;
}
