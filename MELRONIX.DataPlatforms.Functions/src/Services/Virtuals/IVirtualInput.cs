/*
 * A disposable input with a settable name and identifier, a double Value that has no setter here,
 * and a list of VirtualSample items. Methods set the current value, replace samples from a list,
 * or append samples one at a time or as a list.
 */
using System;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Conversions.Public.Conversions.Contracts;
using MELRONIX.DataPlatforms.Functions.Internal.Virtuals.CSharp;

namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals;

public interface IVirtualInput : IDisposable
{
    string Name { get; set; }
        
    string Identifier { get; set; }

    double Value { get; }

    IList<VirtualSample> Samples { get; }

    void SetCurrentValue(double value);

    /// <summary>
    /// SetSampleData and the first AddSampleData overload take the same List type, so only the
    /// method name separates replacing from appending.
    /// </summary>
    void SetSampleData(List<VirtualSample> sourceSamples);

    void AddSampleData(List<VirtualSample> sourceSamples);

    void AddSampleData(VirtualSample sourceSample);
}
