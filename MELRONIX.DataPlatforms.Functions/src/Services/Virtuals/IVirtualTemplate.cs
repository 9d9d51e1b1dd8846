/*
 * Holds a replaceable list of inputs and evaluates to a double for a long timestamp and an array
 * of data values.
 */
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

public interface IVirtualTemplate
{
    List<IVirtualInput> Inputs { get; set; }

    double GetValue(long timestamp, double[] dataValues);
}
