/*
 * Named group of error items, identified by an id object.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

public class ErrorGroup
{
    public List<ErrorItem>? ErrorItems { get; set; }

    public IdObject? IdObject { get; set; }

    public string? Name { get; set; }
}
