namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing;

/// <summary>
/// Intention is to take the CSharp and work around late sub expressions in SFDL.
/// </summary>
/// <seealso cref="IBoilerPlateTransformer" />
internal class BoilerPlateTransformer : IBoilerPlateTransformer
{
    /// <summary>
    /// The <c>csharp</c> code place holder.
    /// </summary>
    /// <remarks>
    /// This is what will be replaced with CSharp code.
    /// </remarks>
    private const string CSharpCodePlaceHolder = "<c#code>";

    /// <summary>
    /// The boiler plate code string.
    ///
    /// Do not refactor the return type of EvaluateMetrics into the parameter as we have an issue with:
    /// https://learn.microsoft.com/en-us/troubleshoot/azure/azure-monitor/alerts/custom-metrics-nan-value-issue :(
    /// </summary>
    /// <remarks>
    /// Only going to have to do these similarly worded functions once and then the
    /// functions we generate need to look like this anyway.
    ///
    /// Uncompiled version of this code located in (only here to make this conversation easier):
    /// /MELRONIX.DataPlatforms.Function/Services/CSharp/FunctionTemplate.cs.
    /// </remarks>
    private const string BoilerPlateCode =
        "using System;\n" +
        "using System.Collections.Generic;\n" +
        "using System.Linq;\n" +
        "using MELRONIX.DataPlatforms.Functions.Services.Virtuals;\n" +
        "        \n" +
        "namespace MELRONIX.DataPlatforms.Functions.Services.Virtuals\n" +
        "{\n" +
        "    public class FunctionTemplate : IVirtualTemplate\n" +
        "    {  \n" +
        "        public List<IVirtualInput> Inputs\n" +
        "            {\n" +
        "                get;\n" +
        "                set;\n" +
        "            }\n" +
        "\n" +
        "        public double GetValue(long timestamp, double[] dataValues)\n" +
        "        {\t\t\t\n" +
        "\t\t\t<c#code>\n" +
        "        }        \n" +
        "    }\n" +
        "}";

    /// <summary>
    /// Takes the ParsedCsharp(Which has already been processed by sqrt/norm/etc) and inserts it into
    /// our expected boilerplate cs template.
    /// </summary>
    /// <param name="code">
    /// The code.
    /// </param>
    /// <returns>Csharp that can be compiled.</returns>
    public string Process(string code) => BoilerPlateCode.Replace(CSharpCodePlaceHolder, code);
}
