/*
 * Reference record: app id, identifier and original identifier, a 32-bit location and a 64-bit
 * type.
 */
using System;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class IdObject
{
    public ushort AppId { get; set; }
    public string? Identifier { get; set; }
    public uint Location { get; set; }
    public string? OriginalIdentifier { get; set; }
    public ulong Type { get; set; }
}
