/*
 * Config object with no contents, whose Id is always zero.
 */
using MELRONIX.DataPlatforms.Specifications.Core.Abstractions;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities;

public class EmptyConfigObject : IConfigObject
{
    public ulong Id => 0;
}
