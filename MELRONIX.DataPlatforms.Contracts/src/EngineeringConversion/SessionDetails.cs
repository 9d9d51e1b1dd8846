using System;
using System.Collections.Generic;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion;

/// <summary>
///     Holds details of a service's session.
///     A "session" is a bounded period of time over which data is collected.
/// </summary>
[MessagePackObject(false)]
public class SessionDetails(IReadOnlyDictionary<string, string> data, DateTime foundAt)
{
    /// <summary>
    ///     Gets a collection of data.
    /// </summary>
    /// <remarks>
    ///     *Constant Fields* will have a value of "&lt;field-name&gt;",
    ///     *Constructed Fields* will have a value of "&lt;c:field-name&gt;",
    ///     *Sampled Fields* will have the value as sampled.
    /// </remarks>
    [Key(0)]
    public IReadOnlyDictionary<string, string> Data { get; } = data;


    /// <summary>
    /// Key 1 follows Data at key 0; both keys are part of the wire format, and the getter-only
    /// properties are filled through the constructor parameters of the same name.
    /// </summary>
    [Key(1)]
    public DateTime FoundAt { get; } = foundAt;
}
