/*
 * Names a configuration file by its file name and its directory path, both set once and exposed
 * through get-only properties.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

[ExcludeFromCodeCoverage]
public class CfgConfigInfo
{
    public CfgConfigInfo(string fileName, string directoryPath)
    {
        FileName = fileName;
        DirectoryPath = directoryPath;
    }

    public string FileName { get; }
    public string DirectoryPath { get; }
}
