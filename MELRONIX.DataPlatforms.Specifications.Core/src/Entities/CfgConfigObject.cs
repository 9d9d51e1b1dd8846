/*
 * Wraps a deserialized Config and exposes its hexadecimal ConfigIdHex as a number.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities;

public class CfgConfigObject(Config config) : ICfgConfigObject
{
    public Config Config { get; } = config;
    /// <summary>
    /// Parsed on every read, e.g. "0000ABCD" gives 43981; non-hex text throws.
    /// </summary>
    public ulong Id => Convert.ToUInt64(Config.ConfigIdHex, 16);
}
