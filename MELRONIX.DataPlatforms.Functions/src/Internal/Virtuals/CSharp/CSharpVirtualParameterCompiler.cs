using System.Reflection;
using MELRONIX.DataPlatforms.Functions.Services.Virtuals;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.CSharp;

/// <summary>
/// Compiles the generated template with Roslyn against the platform assemblies and this one,
/// loads it and creates its <see cref="IVirtualTemplate"/>.
/// </summary>
internal sealed class CSharpVirtualParameterCompiler : IVirtualParameterCompiler
{
    /// <summary>
    /// Built once and shared. The platform list may already hold this assembly, so it is dropped
    /// there by file name and appended once, which references it exactly once.
    /// </summary>
    private static readonly Lazy<MetadataReference[]> References = new(() =>
    {
        var own = typeof(IVirtualTemplate).Assembly.Location;
        return ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")!)
            .Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries)
            .Where(path => !string.Equals(Path.GetFileName(path), Path.GetFileName(own), StringComparison.OrdinalIgnoreCase))
            .Append(own)
            .Select(path => (MetadataReference)MetadataReference.CreateFromFile(path))
            .ToArray();
    });

    public IVirtualTemplate GetExecutingFunction(string functionText)
    {
        // A fresh name per call lets each template load as its own assembly.
        var compilation = CSharpCompilation.Create(
            "VirtualParameter" + Guid.NewGuid().ToString("N"),
            [CSharpSyntaxTree.ParseText(functionText)],
            References.Value,
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary, optimizationLevel: OptimizationLevel.Release));

        using var stream = new MemoryStream();
        var result = compilation.Emit(stream);
        if (!result.Success)
        {
            // Only errors go into the message; warnings alone do not fail the compile.
            var errors = result.Diagnostics.Where(diagnostic => diagnostic.Severity == DiagnosticSeverity.Error);
            throw new VirtualParameterException("Virtual parameter code does not compile: " + string.Join("; ", errors));
        }

        // Takes the first type implementing IVirtualTemplate, which needs a public parameterless
        // constructor for Activator.
        var templateType = Assembly.Load(stream.ToArray()).GetTypes().First(type => typeof(IVirtualTemplate).IsAssignableFrom(type));
        return (IVirtualTemplate)Activator.CreateInstance(templateType)!;
    }
}
